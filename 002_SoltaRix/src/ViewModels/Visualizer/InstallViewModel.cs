/*
 * View model for an install or update prompt: it exposes localized texts and three commands that
 * the view binds to. The hyperlink command opens a configured page in the default handler, but
 * only if its host resolves through DNS. The update command reads UpdateInfo.xml from the temp
 * update folder to get the installer path, copies that XML into the application directory, and
 * starts the installer elevated on a worker task. Once the installer has started, the update
 * command ends the current process. The close command closes the window passed in as its
 * parameter.
 */
using LanleVel.MVVM.Framework;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Xml;
namespace SoltaRix.ViewModels.Visualizer
{
    public class InstallViewModel : BaseViewModel
    {
        #region Fields
        private string installContent;
        private string knowMoreText;
        private string updateNowText;
        #endregion
        #region Properties
        public string InstallContent
        {
            get { return installContent; }
            set
            {
                installContent = value;
                // The string passed here must match the property name, or bound controls will not
                // refresh.
                RaisePropertyChanged("InstallContent");
            }
        }

        public string KnowMoreText
        {
            get { return knowMoreText; }
            set
            {
                knowMoreText = value;
                RaisePropertyChanged("KnowMoreText");
            }
        }
        public string UpdateNowText
        {
            get { return updateNowText; }
            set
            {
                updateNowText = value;
                RaisePropertyChanged("UpdateNowText");
            }
        }
        public ICommand CloseCommand { get; set; }
        public ICommand UpdateNowCommand { get; set; }
        public ICommand HyperlinkClick { get; set; }
        #endregion
        #region Methods
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // Close and UpdateNow receive the raw command parameter, while HyperlinkClick is typed
            // to EventCommandParameter, which Hyperlink never reads.
            this.CloseCommand = new DelegateCommand<object>(this.Close);
            this.UpdateNowCommand = new DelegateCommand<object>(this.UpdateNow);
            HyperlinkClick = new DelegateCommand<EventCommandParameter>(Hyperlink);
        }

        protected override void RegisterLanguageHandle()
        {
            // Each text is looked up by key in the current language package; assigning it through
            // the property raises PropertyChanged, so the view shows the new language.
            this.InstallContent = LanguageHelper.CurrentPackage["Key_InstallContent"];
            this.KnowMoreText = LanguageHelper.CurrentPackage["Key_KnowMoreText"];
            this.UpdateNowText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_UpdateNowText"];
        }

        private void Hyperlink(EventCommandParameter parameter)
        {
            var uri = App.SoftwareModel.KnowMoreUrl;
            if (string.IsNullOrEmpty(uri))
                return;
            if (!uri.StartsWith("http"))
            {
                uri = "http://" + uri;
            }
            Uri u = new Uri(uri);
            if (CheckUrlEnabled(u.Host))
            {
                Process.Start(uri);
            }
        }
        /// <summary>
        /// The returned host entry is discarded, so this reports only whether the name resolved;
        /// any exception, for example when offline, gives false and no browser is opened.
        /// </summary>
        private bool CheckUrlEnabled(string url)
        {
            try
            {
                IPHostEntry ips = Dns.GetHostByName(url);
                return true;
            }
            catch
            {
                return false;
            }
        }
        private void UpdateNow(object e)
        {
            //检测更新文件是否存在,不存在则不启动安装下载界面
            string updateInfoPath = System.IO.Path.GetTempPath() + "\\VisualCamUpdateDown\\UpdateInfo.xml";
            if (!System.IO.File.Exists(updateInfoPath))
                return;

            //获取更新临时文件的信息
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(updateInfoPath);
            XmlNode rootNode = xmlDoc.SelectSingleNode(@"/UpdateInfo");
            XmlNodeList nodelist = rootNode.ChildNodes;
            string installPath = "";
            if (nodelist != null)
            {
                // If several InstallShieldPath nodes exist, the last one wins; if none exist,
                // installPath stays empty and the File.Exists check below returns early.
                foreach (XmlNode node in nodelist)
                {
                    if (node.Name == "InstallShieldPath")  //安装文件地址
                    {
                        installPath = node.InnerText;
                    }
                }
            }
            //同步文件
            string localNeedUpdateFile = System.AppDomain.CurrentDomain.BaseDirectory + "\\UpdateInfo.xml";
            if (System.IO.File.Exists(localNeedUpdateFile))
            {
                System.IO.File.Delete(localNeedUpdateFile);
            }
            xmlDoc.Save(updateInfoPath);
            xmlDoc.Save(localNeedUpdateFile);

            // The installer is started with elevated rights, so it must lie in the update folder
            // beside UpdateInfo.xml.
            string updateFolder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(updateInfoPath)) + System.IO.Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments before the prefix test, and the trailing
            // separator on updateFolder stops a sibling such as "VisualCamUpdateDownX\setup.exe"
            // from matching.
            if (!System.IO.File.Exists(installPath) || !System.IO.Path.GetFullPath(installPath).StartsWith(updateFolder, StringComparison.OrdinalIgnoreCase))
                return;
            //启动绿色Update
            Task.Factory.StartNew(() =>
            {
                Process p1 = new Process();
                ProcessStartInfo s1 = new ProcessStartInfo();
                s1.FileName = installPath;
                s1.UseShellExecute = true;
                // With shell execute, the "runas" verb asks Windows to run the installer elevated,
                // which shows a UAC prompt.
                s1.Verb = "runas";
                p1.StartInfo = s1;
                p1.Start();
            }).ContinueWith((r) =>
            {
                //杀本进程
                using (Process proc = System.Diagnostics.Process.GetCurrentProcess())
                {
                    // This runs only if Start completed without throwing, so if the elevation
                    // prompt is declined or the launch fails, the application keeps running.
                    proc.Kill();
                }
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        private void Close(object e)
        {
            // Any parameter other than a Window is ignored.
            Window obj = e as Window;
            if (obj == null)
                return;
            obj.Close();
        }

        #endregion
    }
}
