/*
 * Abstract base for export helpers: a subclass writes the images in OutputImage, and ExportJPG
 * runs that on a pool thread while a progress window is shown. When the export finishes or throws,
 * the UI thread pauses the main device scene if a video manager view model was passed, closes the
 * window and refreshes command states. AddFolder tells the folder view about a newly written file
 * through the event aggregator. BeforeExport blocks capture while disk space is handled, then
 * pauses the device scene. SetPDFQuality maps a compression level to a quality number.
 */
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Models.Services;
using SoltaRix.Services.SubWindows;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels;
using SoltaRix.Enums.SubWindows;
using System.Windows.Threading;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.VideoManager;
using System.Windows.Input;
using LanleVel.Log;

namespace SoltaRix.Helpers.Export
{
    /// <summary>
    /// 导出公共类
    /// </summary>
    public abstract class BaseExport
    {
        /// <summary>
        /// 输出图片操作
        /// </summary>
        /// <param name="dstPathList">输出文件路径</param>
        /// <param name="serviceModel">配置文件</param>
        /// <param name="processWindowFactory">进度工厂</param>
        protected abstract void OutputImage(List<string> dstPathList, ServiceModel serviceModel, IProcessWindowFactory processWindowFactory);

        /// <summary>
        /// 向文件目录中添加文件
        /// </summary>
        /// <param name="desPath">添加文件路径</param>
        public void AddFolder(string desPath, bool isImage)
        {
            //获取完整路径
            string desFullPath = Path.GetFullPath(desPath);

            // The folder view's path is used first. If it is empty, the OCR folder path is used
            // only when the main view is in OCR mode; otherwise the path stays empty.
            string currentPath = string.Empty;
            FolderViewModel folderViewModel = ViewModelLocator.GetInstance().FolderViewModel;
            currentPath = folderViewModel.FolderParameter.CurrentFolderPath;
            if (string.IsNullOrEmpty(currentPath))
            {

                CommonMainViewModel commonMainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
                if (commonMainViewModel.MainViewModel != null && commonMainViewModel.MainViewModel.IsOCRModel)
                {
                    currentPath = ViewModelLocator.GetInstance().OCRFolderViewModel.CurrentPath;
                }
            }

            // Any difference from the full target path, including letter case, publishes the
            // event. An empty current path never equals a full path, so the event is published in
            // that case.
            if (currentPath.CompareTo(desFullPath) != 0)
            {
                // BeginInvoke queues the publish on the UI thread and returns without waiting. The
                // event gets desPath as passed in, not its full form.
                Application.Current.Dispatcher.BeginInvoke(
                      new System.Action(() =>
                      {
                          FolderAddItemEventArg fae = new FolderAddItemEventArg(string.Empty);
                          fae.InitalizationWhenExistFile(desPath, isImage);
                          EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, fae);
                      }));
            }
        }

        /// <summary>
        /// 进行图片导出操作
        /// </summary>
        /// <param name="srcPathList">文件路径集合</param>
        /// <param name="serviceModel">配置参数</param>
        protected bool ExportJPG(List<string> srcPathList,
            ServiceModel serviceModel,
            VideoManagerViewModel videoManagerViewModel, bool isOpenTTS, bool isShowProPos, bool isShowWin = true)
        {
            //运行操作是否成功
            bool isSucessful = true;
            //进度窗口
            IProcessWindowFactory processWindowFactory = null;
            Window processWindow = null;
            Dictionary<string, string> packageInfo = LanguageHelper.CurrentPackage;
            processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
            // The window is created before the task starts so that the continuation has a window
            // to close.
            processWindow = processWindowFactory.CreateOnlyProcessWindow(packageInfo["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, isShowProPos);

            string status = string.Empty;
            string errorMsg = string.Empty;
            // The export runs on a pool thread, and this method returns before it finishes.
            // ContinueWith runs whether OutputImage completes or throws; an exception is logged.
            Task.Factory.StartNew(() =>
            {
                OutputImage(srcPathList, serviceModel, processWindowFactory);
            }).ContinueWith((o) =>
             {
                 if (o.IsFaulted)
                     LogHelper.LogError(o.Exception);
                 Application.Current.Dispatcher.Invoke(new System.Action(() =>
                 {
                     // The parameter only decides whether to pause. The scene paused is always the
                     // locator's main one, with true as the flag, where BeforeExport passes false.
                     if (videoManagerViewModel != null)
                     {
                         DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                     }
                     processWindow.Close();
                     // This makes WPF query CanExecute on commands again, so their enabled state
                     // is updated once the export ends.
                     CommandManager.InvalidateRequerySuggested();
                 }));
             });

            // With isShowWin false, the window is created but never shown, and the continuation
            // still closes it.
            if (isShowWin)
                processWindow.Show();
            // isSucessful is never reassigned, so this returns true in every case, before the
            // export has finished.
            return isSucessful;
        }

        /// <summary>
        /// 导出操作前准备工作
        /// </summary>
        protected void BeforeExport()
        {
            // Capture is turned off only for the duration of the disk space handling.
            MainViewModelService.IsCanCapture = false;
            DiskManagerHelper.DiskSpaceProc(ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel?.SelectedNavigation);
            MainViewModelService.IsCanCapture = true;
            // Invoke at ApplicationIdle blocks the caller until the UI thread is idle and the
            // pause has run.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new System.Action(() =>
                 DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, false)));
        }

        public int SetPDFQuality(CompressionEnum compressionType)
        {
            // 75 also covers any value other than the three named levels. For example, High gives
            // 50 and Low gives 90, so lighter compression gives a higher number.
            int quality = 75;
            if (compressionType == CompressionEnum.High) //这里判断到等于是因为有压缩选项默认为无压缩
                quality = 50;
            else if (compressionType == CompressionEnum.Standard)
                quality = 75;
            else if (compressionType == CompressionEnum.Low)
                quality = 90;
            return quality;
        }
    }
}
