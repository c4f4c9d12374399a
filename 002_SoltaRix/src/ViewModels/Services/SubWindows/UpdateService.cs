/*
 * Drives the update dialog through static command handlers that receive the window as their
 * parameter. The first BtnUpdateClick sets StepModel to 4 and starts Update, which downloads the
 * package on a background task and then sets StepModel to 5. A later click installs the package.
 * Installation branches on the package extension: a .zip runs an updater copied into a temp folder
 * and then shuts the app down, while a .exe is started directly before the process exits. State
 * shared between calls lives in static fields: the dialog set on load, the package path set after
 * download, and the temp folder.
 */
using System;
using System.Text;
using System.Windows;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.SubWindows;
using System.Diagnostics;
using SoltaRix.Views.SubWindows;
using SoltaRix.Views;
using Microsoft.Win32;
using System.Threading;
using System.Net.NetworkInformation;
using Microsoft.VisualBasic.Devices;
using System.IO;
using System.Runtime.InteropServices;
using System.Web.UI;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using LanleVel.Log;
using SoltaRix.Helpers;
using SoltaRix.Models;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Screen = System.Windows.Forms.Screen;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    public static class UpdateService
    {
        #region 私有全局变量

        //用于取消任务的CancellationTokenSource
        static CancellationTokenSource cancellationTokenSource = null;

        /// <summary>
        /// Assigned by WindowLoaded and dereferenced by ReadConfig, so ReadConfig must run only
        /// after the dialog has loaded.
        /// </summary>
        public static SoltaRix.Views.SubWindows.UpdateDialog _updateWindow = null;



        private const int tempStepModel = 3;

        //程序exe存储路径
        private const string updateExePath = @"SoltaRixUpdate\";

        //升级exe文件名称
        private const string updateExeFileName = "AutoUpdate.ZipUpdate.exe";

        //主程序exe存储路径
        private static readonly string appExePath = AppDomain.CurrentDomain.BaseDirectory;

        //主程序exe
        private const string appExeFile = "SoltaRix.exe";

        //升级文件下载到哪里去
        private static string downUpdatePathFile = @"C:\Users\user\AppData\Local\Temp\updatePath\SoltaRix_V6.5.5.20180427_beta.zip";

        /// <summary>  
        /// 升级临时目录  
        /// </summary>  
        private static string tempUpdatePath = System.IO.Path.GetTempPath() + @"updatePath\";

        #endregion



        #region 通过调用系统midll方法读配置读配置

        //通过调用系统midll方法读配置
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        #endregion

        #region 静态方法

        /// <summary>
        /// 读取INI文件
        /// </summary>
        /// <param name="Section">节点</param>
        /// <param name="Key">key值</param>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        static string IniReadvalue(string Section, string Key, string path)
        {
            StringBuilder temp = new StringBuilder(255);
            // A size of 255 lets at most 254 characters plus the terminator through, and a missing
            // key or file yields the empty default.
            int i = GetPrivateProfileString(Section, Key, "", temp, 255, path);
            return temp.ToString();
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="path"></param>
        static void ReadConfig(string path)
        {
            // The dialog's DataContext is assumed to be an UpdateViewModel.
            var dataContext = _updateWindow.DataContext as UpdateViewModel;
            dataContext.AppText = IniReadvalue("Config", "App", path);
            dataContext.VersionStr = IniReadvalue("Config", "Version", path);
        }

        /// <summary>
        /// 删除解压缩路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool DelTempUpdatePath(string path)
        {
            // Accepts either a directory, which is deleted recursively, or a single file; a path
            // that is neither is ignored, and true is returned whenever nothing throws.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            else if (File.Exists(path))
            {
                File.Delete(path);
            }
            return true;
        }

        /// <summary>
        /// 删除解压缩路径
        /// </summary>
        /// <returns></returns>
        private static bool DelTempUpdateApp()
        {
            return DelTempUpdatePath(tempUpdatePath);
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="destPath"></param>
        private static void CopyDirectory(string srcPath, string destPath)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(srcPath);
                FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //获取目录下（不包含子目录）的文件和子目录 
                foreach (FileSystemInfo i in fileinfo)
                {
                    // The destination is created only inside the loop, so an empty source folder
                    // creates no destination.
                    if (!Directory.Exists(destPath))
                    {
                        Directory.CreateDirectory(destPath);    //不存在目标目录则创建
                    }
                    if (i is DirectoryInfo)      //判断是否为文件夹 
                    {
                        if (!Directory.Exists(destPath + @"\" + i.Name))
                        {
                            Directory.CreateDirectory(destPath + @"\" + i.Name);
                        }
                        // Recursion mirrors the tree, so a source holding "lib\a.dll" produces
                        // destPath\lib\a.dll.
                        CopyDirectory(i.FullName, destPath + @"\" + i.Name);    //递归调用复制子目录
                    }
                    else
                    {
                        File.Copy(i.FullName, destPath + @"\" + i.Name, true);    //不是文件夹即复制文件，true表示可以覆盖同名文件
                    }
                }
            }
            catch (Exception e)
            {
                // The first failure stops the remaining copy and is only logged, so the caller is
                // not told.
                LogHelper.LogError(e);
            }
        }

        #endregion

        #region 命令绑定方法

        /// <summary>
        /// windows加载时
        /// </summary>
        /// <param name="parameter"></param>
        public static void WindowLoaded(EventCommandParameter parameter)
        {
            UpdateDialog win = parameter.Parameter as UpdateDialog;
            // Kept for ReadConfig, which reads the App and Version values into this window's view
            // model.
            _updateWindow = win;
            var dataContext = win.DataContext as UpdateViewModel;
        }

        /// <summary>  
        /// 运行临时目录应用 为啥不直接从远程目录运行 因为直接从远程目录运行 会导致源文件部分被占用  
        /// </summary>  
        static bool ExeTempApp()
        {
            // The updater package ships under the app's base directory in the SoltaRixUpdate
            // subfolder.
            string uc = AppDomain.CurrentDomain.BaseDirectory + updateExePath;
            // The updater is run from the temp copy, so the files it replaces in the app folder
            // are not held open. Its arguments are, each quoted, the package path, the app base
            // directory, "SoltaRix.exe" and the temp folder.
            if (File.Exists(uc + updateExeFileName))
            {
                //复制升级程序的所有文件
                CopyDirectory(uc, tempUpdatePath);
                //"aa.exe parameter1 parameter2"　相当于在命令行下执行aa.exe，并加入参数 ，
                Process.Start(tempUpdatePath + updateExeFileName, @"""" + downUpdatePathFile + @""" """
                     + appExePath + @" ""  """ + appExeFile + @" "" """ + tempUpdatePath + @" """);//为app进入更新状态
            }
            else
            {
                // With no updater present, false stops InstallApp before it shuts the app down.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 安装应用程序
        /// </summary>
        public static void InstallApp(Window view)
        {
            // downUpdatePathFile holds its initial value until Update stores a downloaded package
            // path.
            if (!File.Exists(downUpdatePathFile))
            {
                MessageBox.Show("升级程序不存在，请重新下载！");
                return;
            }

            //获取文件后缀
            string fileType = System.IO.Path.GetExtension(downUpdatePathFile);
            // The comparison is case-sensitive, so a ".ZIP" package matches neither branch and
            // nothing happens.
            if (fileType.Equals(".zip"))
            {
                //数据转移
                if (!ExeTempApp()) return;
                //退出程序
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    // BeginInvoke queues the shutdown after the current handler, once the updater
                    // process has been started.
                    Application.Current.Shutdown();//退出程序
                }));

            }
            else if (fileType.Equals(".exe"))
            {//安装程序
                // Environment.Exit ends the process right after the installer starts, without the
                // normal WPF shutdown sequence.
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    //运行exe
                    Process.Start(downUpdatePathFile);
                    //退出程序
                    System.Environment.Exit(0);
                }));
            }
        }

        /// <summary>
        /// 确认按钮 点击事件
        /// </summary>
        /// <param name="parameter"></param>
        public static void BtnOKClick(EventCommandParameter parameter)
        {
            Window window = parameter.Parameter as Window;
        
            window.Close();
        }

        /// <summary>
        /// 升级应用
        /// </summary>
        /// <param name="parameter"></param>
        public static void BtnUpdateClick(EventCommandParameter parameter)
        {
            Window window = parameter.Parameter as Window;
            var dataContext = window.DataContext as UpdateViewModel;
            // StepModel 5 is set only after a successful download in Update, so a second click
            // installs while any other state starts a download.
            if (dataContext.StepModel == 5)
            {
                InstallApp(window);
            }
            else
            {
                // 4 marks the download as in progress until Update sets 5 on success or 0 on
                // failure.
                dataContext.StepModel = 4;
                Update(window);
            }
        }

        /// <summary>
        /// 关闭升级窗口
        /// </summary>
        /// <param name="parameter"></param>
        public static void WinClosing(EventCommandParameter parameter)
        {
            try
            {
                Window view = parameter.Parameter as Window;
                if (view != null)
                {
                    // Closes only an active window, and a parameter that is not a Window is
                    // ignored.
                    if (view.IsActive)
                    {
                        view.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        #endregion

        /// <summary>
        /// 开始更新
        /// </summary>
        public static void Update(Window view)
        {
            // Read before the task starts, so the background work never touches the window itself.
            UpdateViewModel dataContext  = view.DataContext as UpdateViewModel;
            // The offer is asked for again and its package downloaded off the UI thread; the
            // dialog then shows the version and is ready to install (StepModel 5), or says it failed.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                UpdateVersionModel offer = SoltaRix.Services.SubWindows.UpdateSoftwareService.GetNewVersion();
                // A null offer skips the download, so a null package covers both "no offer" and
                // "download failed".
                string package = offer == null ? null : SoltaRix.Services.SubWindows.UpdateSoftwareService.DownloadPackage(offer, tempUpdatePath);
                ApplicationHelper.Invoke(() =>
                {
                    if (package != null)
                    {
                        // Storing the path here is what lets InstallApp find the package later.
                        downUpdatePathFile = package;
                        dataContext.VersionStr = offer.versionName;
                        dataContext.StepModel = 5;
                    }
                    else
                    {
                        // 0 returns the dialog to its start state, so the next click tries the
                        // download again.
                        dataContext.StepModel = 0;
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage[GenericKey.Key_Internet_ToBeDown]);
                    }
                });
            });
        }

        #region 拖动逻辑
        /// <summary>
        /// 鼠标按下  拖动界面
        /// </summary>
        /// <param name="parameter"></param>
        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            Window view = parameter.Parameter as Window;
            ControlTemplate template = (ControlTemplate)Application.Current.Resources["DialogWindowTemplate"];

            // "Header" is looked up in the shared DialogWindowTemplate as applied to this window.
            Grid RootGrid = (Grid)template.FindName("Header", view);

            // Dragging happens on mouse move while the left button stays pressed, not on the press
            // itself.
            RootGrid.MouseMove += (sender, e) =>
            {
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                    view.DragMove();
            };

        }
        #endregion
    }
}
