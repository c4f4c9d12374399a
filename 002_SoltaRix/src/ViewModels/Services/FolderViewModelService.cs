/*
 * Drives the folder panel: it fills a shared FolderViewModel, taken from the ViewModelLocator,
 * with the supported files of the current folder and keeps that list in step with navigation,
 * capture, processing and delete events that other parts publish. Command handlers act on the
 * current selection (CurrentFiles and CurrentFile) for conversion, OCR, email, print, compare,
 * rename, copy, delete, properties and image sharing. Slow work such as disk scans, printing,
 * uploads and deleting runs on background tasks, and any change to FileCollection is marshalled
 * back to the UI dispatcher. ListSelectedChanged keeps CurrentFiles and the IsSelected flags
 * matched to the ListView, and the _isDeleting flag stops that sync while a delete is running.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.FolderView;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.ShareImage;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.WindowsAPI;
using SoltaRix.Models.FolderView;
using SoltaRix.Models.TempFile;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.Views;
using SoltaRix.Services;
using SoltaRix.Services.Print;
using SoltaRix.Services.ShareImage;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.CompareWindows;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.CompareWindows;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.ViewModels.Visualizer;
using SoltaRix.Views.CompareWinodws;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using LanleVel.Controls.EmailManager;
using LanleVel.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ListView = System.Windows.Controls.ListView;

namespace SoltaRix.ViewModels.Services
{
    public static class FolderViewModelService
    {
        #region Event Handlers
        public static bool IsIgnoreSelect { get; set; }

        internal static void ImportFile(object e)
        {
            // Imports only the single CurrentFile, not the whole multi-selection, through the
            // video service.
            var vm = ViewModelLocator.GetInstance().FolderViewModel;
            VideoViewModelService.ImportFile(vm.CurrentFile.Path);
        }

        /// <summary>
        /// 切换路径
        /// </summary>
        /// <param name="obj"></param>
        public static void SwitchPath(EventCommandParameter obj)
        {
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // The dialog opens on the current folder, so the user starts browsing from where the
            // list already is.
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = true;
            folderBrowserDialog.SelectedPath = folderVm.FolderParameter.CurrentFolderPath;
            var result = folderBrowserDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                folderVm.FolderParameter.CurrentFolderPath = folderBrowserDialog.SelectedPath;
                // The new path is published before the reload so listeners see the change even
                // while the folder scan is still running.
                EventAggregator<FolderPathChangedEventArg>.Instance.Publish(null, new FolderPathChangedEventArg()
                {
                    NewPath = folderBrowserDialog.SelectedPath
                });
                // Passes isRefresh false, so ReLoaded always rebuilds the list rather than keeping
                // it when the file counts match.
                LoadingFolder(folderVm, false);
                //更新打开项目记录
                PathHelper.CreateDictByNavigationPath(folderVm.FolderParameter.CurrentFolderPath);
            }
        }

        /// <summary>
        /// 打开路径
        /// </summary>
        /// <param name="obj"></param>
        public static void OpenPath(EventCommandParameter obj)
        {
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
          // The path is wrapped in quotes so that a folder name with spaces reaches explorer as
          // one argument; the launch runs on a worker task so the UI thread does not wait on
          // process start.
          Task.Factory.StartNew(()=> Process.Start("explorer.exe", "\"" + folderVm.FolderParameter.CurrentFolderPath + "\""));
        }

        /// <summary>
        /// 隐藏folderview
        /// </summary>
        /// <param name="obj"></param>
        public static void Hidden(EventCommandParameter obj)
        {
            var vm = ViewModelLocator.GetInstance().FolderViewModel;
            // A toggle: Collapsed becomes Visible and Visible becomes Collapsed; any other
            // Visibility value is left as it is.
            switch (vm.Visibility)
            {
                case Visibility.Collapsed:
                    vm.Visibility = Visibility.Visible;
                    // On the visualizer page its Files toggle shows the panel as shown.
                    if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.IsVisualizer)
                        EventAggregator<FolderStateEventArg>.Instance.Publish(null, new FolderStateEventArg { IsShow = true });
                    break;
                case Visibility.Visible:
                    vm.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        private static void ConvertInto(OutputFormatEnum outputFormat)
        {
            try
            {
                var commonMainVm = ViewModelLocator.GetInstance().CommonMainViewModel;
                var mainVm = commonMainVm.MainViewModel;
                // The selected navigation's prefix must pass PathHelper.Valid with the limit 30
                // before any dialog is built; otherwise a warning is shown and nothing is
                // converted.
                if (!PathHelper.Valid(mainVm.SelectedNavigation.NavigationParameter.Prefix, 30))
                {
                    ShowDialogHelper.ShowValidWarn();
                    return;
                }
                var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
                PDFCreatingToolDialog dialog = new PDFCreatingToolDialog();
                var dialogVm = dialog.DataContext as PDFCreatingToolViewModel;

                // With no selected files the method returns before InitializedModel, so the dialog
                // is built but never shown.
                if (folderVm.CurrentFiles.Count == 0) return;
                dialogVm.InitializedModel(mainVm.SelectedNavigation, folderVm.CurrentFiles, folderVm.FolderParameter.CurrentFolderPath, outputFormat);
                // The dialog is shown modally through the IoC-resolved sub-window service, so this
                // call blocks until the user closes it.
                var window = IocContainer.Resolve<ISubWindowShowDialog>();
                window.ShowDialog(dialog);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        private static void ConvertOCR(OutputFormatEnum outputFormat)
        {
            try
            {
                var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
                var ocrMainView = new OCRMainView();
                var window = IocContainer.Resolve<ISubWindowShowDialog>();
                // Only images go to OCR: the selected files are filtered on IsImage and published
                // as the window's path list, with the output format mapped to the OCR enum.
                if (folderVm.CurrentFiles != null && folderVm.CurrentFiles.Count() > 0)
                {
                    if (folderVm.CurrentFiles.Any(o => o.IsImage))
                    {
                        List<FileModel> pathList = new List<FileModel>();
                        foreach (var file in folderVm.CurrentFiles)
                        {
                            if (file.IsImage)
                            {
                                pathList.Add(file);
                            }
                        }
                        EventAggregator<OCRFolderOpenWindowEventArg>.Instance.Publish(null, new OCRFolderOpenWindowEventArg()
                        {
                            PathList = pathList,
                            OCROutputFormat = OCR.Enums.OCREnumConvertHelper.ConvertToOCROutPut(outputFormat)
                        });
                    }
                }

                // The OCR window is stored on the locator and shown even when no image was
                // selected, so it opens empty in that case.
                ViewModelLocator.OCRMainViewInstance= ocrMainView;
                 window.ShowDialog(ocrMainView);
            }
            catch (Exception ex)
            {

                LogHelper.LogError(ex);
            }
        }

        public static void ConvertIntoPDF(EventCommandParameter obj)
        {
            // When the software model's IsConvertOCR flag is 1 the PDF request goes to the OCR
            // window; any other value uses the plain conversion dialog.
            if (App.SoftwareModel.IsConvertOCR == 1)
            {
                ConvertOCR(OutputFormatEnum.PDF);
            }
            else
            {
                ConvertInto(OutputFormatEnum.PDF);
            }
        }

        public static void ConvertIntoTIF(EventCommandParameter obj)
        {
            // TIF output always takes the plain conversion dialog and never checks the OCR flag.
            ConvertInto(OutputFormatEnum.TIF);
        }

        public static void ConvertIntoText(EventCommandParameter obj)
        {
            // Same OCR switch as PDF: IsConvertOCR equal to 1 sends Text output to the OCR window.
            if (App.SoftwareModel.IsConvertOCR == 1)
            {
                ConvertOCR(OutputFormatEnum.Text);
            }
            else
            {
                ConvertInto(OutputFormatEnum.Text);
            }
        }

        public static void ConvertIntoWord(EventCommandParameter obj)
        {
            // Same OCR switch: IsConvertOCR equal to 1 sends Word output to OCR, otherwise the
            // conversion dialog handles it.
            if (App.SoftwareModel.IsConvertOCR == 1)
            {
                ConvertOCR(OutputFormatEnum.Word);
            }
            else
            {
                ConvertInto(OutputFormatEnum.Word);
            }
        }

        public static void ConvertIntoExcel(EventCommandParameter obj)
        {
            // Same OCR switch for Excel output.
            if (App.SoftwareModel.IsConvertOCR == 1)
            {
                ConvertOCR(OutputFormatEnum.Excel);
            }
            else
            {
                ConvertInto(OutputFormatEnum.Excel);
            }
        }

        public static void ConvertIntoEpub(EventCommandParameter obj)
        {
            // Epub conversion always uses the Epub_Text format through the plain dialog.
            ConvertInto(OutputFormatEnum.Epub_Text);
        }

        public static void Email(EventCommandParameter obj)
        {
            try
            {
                FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;

                // All selected paths go into one message; nothing is filtered by type here.
                List<string> pathList = new List<string>();
                foreach (FolderPreviewModel file in folderVm.CurrentFiles)
                {
                    pathList.Add(file.Path);
                }
                ICollection<string> emailAddresses = EmailHelper.GetEmailNameCollection();
                // The files are sent only when EmailHelper returns at least one address, and then
                // only to the first one; with none the command does nothing.
                if (emailAddresses != null && emailAddresses.Count > 0)
                {
                    string firstEmail = emailAddresses.FirstOrDefault();
                    EmailHelper.Send(firstEmail, pathList);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static void Print(EventCommandParameter obj)
        {
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // The paths are copied into a list on the calling thread, so the background print task
            // does not read CurrentFiles while the selection changes.
            var filePaths = new List<string>();
            foreach (var vm in folderVm.CurrentFiles)
            {
                filePaths.Add(vm.Path);
            }
            Task.Factory.StartNew(() => IocContainer.Resolve<IPrint>().Print(filePaths));
        }

        /// <summary>
        /// 对比
        /// </summary>
        /// <param name="obj"></param>
        public static void Compare(EventCommandParameter obj)
        {
            var vm = ViewModelLocator.GetInstance().FolderViewModel;
            // Only selected images count, and at most the first six are put into the compare
            // window; for example nine selected images give six panes.
            ICollection<FolderPreviewModel> images = vm.CurrentFiles.Where(vm1 => FileTypeHelper.CheckImage(vm1.Path)).ToList();
            List<string> pathStrings = images.Take(6).Select(o => o.Path).ToList();
            CompareWindow win = new CompareWindow();
            CompareWindowViewModel compareWindowVm = new CompareWindowViewModel();
            compareWindowVm.SaveDirectory = vm.FolderParameter.CurrentFolderPath;
            BackgroundWorker background = new BackgroundWorker();
            // The picture models, grid size and bar positions are built on the worker thread:
            // UpdateRowCount turns the picture count into a row and column count and returns a
            // count that UpdateItemBarPosition then uses.
            background.DoWork += (o, e) =>
            {
                //加载对比图数据模型。
                compareWindowVm.PictureCollection = CompareWindowService.InitializedPirCollection(pathStrings);
                int rowCount;
                int columnCount;
                int count = CompareWindowService.UpdateRowCount(pathStrings.Count, out rowCount, out columnCount);
                compareWindowVm.RowCount = rowCount;
                compareWindowVm.ColumnCount = columnCount;
                CompareWindowService.UpdateItemBarPosition(count, compareWindowVm.PictureCollection);
                CompareWindowService.UpdateLanguage(compareWindowVm.PictureCollection);
            };
            background.RunWorkerCompleted += (o, e) =>
            {
                // The DataContext is set on the dispatcher once the worker is done, and capture is
                // turned off while the window has its data; the window itself is already open at
                // that point.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    win.DataContext = compareWindowVm;
                    MainViewModelService.IsCanCapture = false;
                    CommandManager.InvalidateRequerySuggested();
                }));
            };
            // The worker is started before ShowDialog because ShowDialog blocks; the window opens
            // at once and fills in when RunWorkerCompleted sets its data.
            background.RunWorkerAsync();
            ISubWindowShowDialog subWindow = IocContainer.Resolve<ISubWindowShowDialog>();
            subWindow.ShowDialog(win);
            // The compare window is closed: capture may start again.
            MainViewModelService.IsCanCapture = true;
            CommandManager.InvalidateRequerySuggested();
        }

        #region [导航响应]

        public static void LoadCurrentFolder(object sender, NavigationSelectionChangedEventArgs eventArg)
        {
            // Navigation changes raised by the hotkey navigation view model are ignored, so they
            // never reload the folder list.
            if (sender is HotKeyNavigationViewModel) return;
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // Dragging into the list is allowed only on the Visualizer and Translator pages; this
            // is set before the Visitor check, so Visitor still updates the flag.
            folderVm.IsOpenDrag = eventArg.Navigation == NavigationEnum.Visualizer || eventArg.Navigation == NavigationEnum.Translator;
            // The Visitor page keeps its current folder parameter and list untouched.
            if (eventArg.Navigation == NavigationEnum.Visitor) return;
            if (folderVm == null) return;
            // The event's folder parameter replaces the view model's one, so LoadingFolder below
            // scans the folder that the new navigation carries.
            folderVm.FolderParameter = eventArg.FolderParameter;
            folderVm.IsShowEpubMenu = Visibility.Visible;
            LoadingFolder(folderVm);
            // The import button stays as it is on the Translator page and is collapsed on every
            // other page that reaches this point.
            if (eventArg.Navigation != NavigationEnum.Translator)
            {
                folderVm.ImportVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The visualizer's settings gave its page another folder: the list shows that folder.
        /// </summary>
        public static void VSetFolderChanged(object sender, VSetFolderChangedEventArg eventArg)
        {
            LoadingFolder(ViewModelLocator.GetInstance().FolderViewModel);
        }

        /// <summary>
        /// Starts false; the first LoadingFolder call sets it and takes the delayed background
        /// path, and every later call scans synchronously.
        /// </summary>
        private static bool IsFirstLoad { get; set; }

        /// <summary>
        /// The first call waits 500 ms on a worker task, scans the folder there and then rebuilds
        /// the list on the dispatcher; later calls scan and rebuild on the calling thread, so they
        /// must come from the UI thread because they change FileCollection.
        /// </summary>
        internal static void LoadingFolder(FolderViewModel folderVm,bool isRefresh=false)
        {
            if (!IsFirstLoad)
            {
                IsFirstLoad = true;
                FileInfo[] fileList=null;
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(500);
                    fileList  = ExtractDirectoryInfoamtion(folderVm.FolderParameter.CurrentFolderPath);
                }).ContinueWith(r =>
                {
                    // The null check only skips the rebuild when the task ended before it assigned
                    // the array; ExtractDirectoryInfoamtion itself returns an empty array on
                    // failure.
                    if (fileList != null)
                    {
                        Application.Current.Dispatcher.Invoke(() => { ReLoaded(fileList, folderVm, isRefresh); });
                    }

                });
            }
            else
            {
                var fileList = ExtractDirectoryInfoamtion(folderVm.FolderParameter.CurrentFolderPath);
                ReLoaded(fileList, folderVm, isRefresh);
            }
        }

        private static void ReLoaded(FileInfo[] fileList, FolderViewModel folderVm, bool isRefresh = false)
        {

            // On a refresh only the counts are compared: for example 12 files on disk against 12
            // listed items keeps the list as it is, even if the names differ.
            if (isRefresh)
            {
                if (fileList!=null && folderVm.FileCollection!=null && fileList.Count() == folderVm.FileCollection.Count)
                {
                    return;
                }
            }

            // The list is cleared and refilled in the order of the sorted array, so the last file
            // in the sort order ends up last.
            if (folderVm.FileCollection != null && folderVm.FileCollection.Count > 0) folderVm.FileCollection.Clear();

            foreach (var info in fileList)
            {
                folderVm.FileCollection.Add(new FolderPreviewModel()
                {
                    Path = info.FullName,
                    Name = info.Name
                });
            }
            // After a reload the last entry becomes CurrentFile; an empty folder leaves
            // CurrentFile unchanged.
            if (folderVm.FileCollection.Count > 0)
            {
                folderVm.CurrentFile = folderVm.FileCollection.LastOrDefault();
            }
        }

        public static void CaptureStatusChanged(object sender, CaptureStatusChangedEventArg eventArg)
        {
            var vm = ViewModelLocator.GetInstance().FolderViewModel;
            // While a capture runs the panel shows its shade layer, and it is removed when the
            // event reports the capture is not beginning.
            vm.ShadeLayer = eventArg.IsBegin;
        }

        public static void FolderAddNewItem(object sender, FolderAddItemEventArg e)
        {
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            if (!string.IsNullOrEmpty(e.ItemPath))
            {
                // Items whose folder differs from the current folder are dropped here, so captures
                // saved elsewhere never show up in this list.
                var folderPath = PathHelper.GetDirByFullPath(e.ItemPath);
                if (folderPath != folderVm.FolderParameter.CurrentFolderPath) return;
                // A file already listed under the same path is replaced rather than duplicated:
                // the old entry and its cached icon are removed and a fresh entry with the new key
                // is added at the end, keeping the old IsImage value.
                var model = folderVm.FileCollection.FirstOrDefault(x => x.Path == e.ItemPath);
                if (model != null)
                {
                    folderVm.FileCollection.Remove(model);
                    FileToIconConverter.GetInstance().DeleteValue(model.Path);
                    folderVm.FileCollection.Add(new FolderPreviewModel()
                    {
                        FolderPreviewItemKey = e.ItemKey,
                        Path = model.Path,
                        IsImage = model.IsImage,
                        Name = PathHelper.GetFileNameByFullPath(model.Path)
                    });
                    // The existing-file path returns before the selection and numbering steps
                    // below, so a replaced entry is not selected and the number is not updated.
                    return;
                }
            }
            // This path also covers an empty ItemPath, such as a placeholder for a file still
            // being made: it gets the key and flags but no name.
            var file = new FolderPreviewModel();

            file.FolderPreviewItemKey = e.ItemKey;
            file.IsImage = e.IsImage;
            file.IsProcessing = e.IsProcess;
            file.Path = e.ItemPath;
            // ModelType is only copied for images; other files keep the default.
            if (file.IsImage) file.ModelType = e.ModelType;
            if (!string.IsNullOrEmpty(e.ItemPath)) file.Name = PathHelper.GetFileNameByFullPath(e.ItemPath);
            folderVm.FileCollection.Add(file);
            var whiteBorderVm = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel?.WhiteBorderPanelViewModel;
            // The new file becomes CurrentFile when there is no visual main view model or
            // white-border panel, or when that panel is in the WhiteBorder state; in any other
            // state the selection stays where it was.
            if (whiteBorderVm == null)
            {
                folderVm.CurrentFile = file;
            }
            else if (whiteBorderVm != null && whiteBorderVm.WhiteBorderState == WhiteBorderStateEnum.WhiteBorder)
            {
                folderVm.CurrentFile = file;
            }
            // The number is updated only when the event asks for it, after the item has been
            // added.
            if (e.IsAddAndUpdateNumber) PathHelper.UpdateNumber(e.ItemPath);
        }

        public static void FolderBeginItemProcess(object sender, FolderBeginItemProcessEventArg e)
        {
            UpdateItemProcess(e.ItemKey, FolderProcessType.BeginProcess);
        }

        private static void UpdateItemProcess(string itemKey, FolderProcessType processType)
        {
            // Any process type other than EndProcess marks the item as processing; EndProcess
            // clears the mark.
            bool isMark = processType == FolderProcessType.EndProcess ? false : true;
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // Items are found by their preview key, not by path, because the path can still change
            // while a file is being processed; an unknown key is ignored.
            var model = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == itemKey);
            if (model == null) return;
            model.IsProcessing = isMark;
        }

        public static void FolderEndItemProcess(object sender, FolderEndItemProcessEventArg e)
        {
            // The processing mark is cleared first, so the item no longer counts as busy for
            // delete and selection checks.
            UpdateItemProcess(e.ItemKey, FolderProcessType.EndProcess);

            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            var model = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == e.ItemKey);
            if (model == null) return;
            // A processed file that no longer exists on disk is removed from the list; one that
            // exists gets its size loaded through a FolderLoadFileSize event.
            if (!File.Exists(model.Path))
            {
                DeleteFolderByPath(model.Path, folderVm);
            }
            else
            {
                EventAggregator<FolderLoadFileSizeEventArg>.Instance.Publish(null, new FolderLoadFileSizeEventArg { ItemKey = e.ItemKey });
            }
            // The number update reads the model's path as it is after processing.
            if (e.IsUpdateAndNumber) PathHelper.UpdateNumber(model.Path);
        }

        public static void FolderUpdateItem(object sender, FolderUpdateItemEventArg e)
        {
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            var model = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == e.ItemKey);
            if (model == null) return;
            // The key stays the same while the path changes; the shown name only follows when
            // IsUpdateName is set.
            model.Path = e.ItemPath;
            if (e.IsUpdateName) model.Name = PathHelper.GetFileNameByFullPath(e.ItemPath);
        }

        public static void FolderLoadFileSize(object sender, FolderLoadFileSizeEventArg e)
        {
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            var model = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == e.ItemKey);
            if (model == null) return;
            // Attributes are read in Normal mode here, unlike SetMenu, which uses IgnoreZeroSize.
            FileHelper.LoadAttribute(model.Path, model, LoadModeEnum.Normal);
            model.SetFileDescription();
            // A loaded size under 1024 bytes publishes FolderTooSmall with the item's key and
            // path, for example a 600-byte file.
            if (model.Size < 1024)
            {
                EventAggregator<FolderTooSmallEventArg>.Instance.Publish(null, new FolderTooSmallEventArg()
                {
                    ItemKey = e.ItemKey,
                    Path = model.Path
                });
            }
        }

        public static void FolderDeleteItem(object sender, FolderDeleteItemEventArg e)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // Without a key the item is looked up by path; paths that contain the Barcode_List
            // .xls or .txt names are never removed this way.
            if (string.IsNullOrEmpty(e.ItemKey))
            {
                if (e.ItemPath.Contains("Barcode_List.xls") || e.ItemPath.Contains("Barcode_List.txt")) return;
                DeleteFolderByPath(e.ItemPath, folderVm);
                return;
            }
            var fileModel = folderVm.FileCollection.FirstOrDefault(x => x.FolderPreviewItemKey == e.ItemKey);
            if (fileModel == null) return;
            DeleteFolderByPath(fileModel.Path, folderVm);
        }

        /// <summary>
        /// Removes the listed entry with that exact path, drops its cached icon and deletes the
        /// file from disk; a path not in the list is left on disk. Errors are logged and not passed
        /// on.
        /// </summary>
        private static void DeleteFolderByPath(string path, FolderViewModel folderVm)
        {
            try
            {
                var model = folderVm.FileCollection.FirstOrDefault(x => x.Path == path);
                if (model != null)
                {
                    folderVm.FileCollection.Remove(model);
                    FileToIconConverter.GetInstance().DeleteValue(model.Path);
                    if (File.Exists(path))
                        File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        #endregion//导航响应

        internal static void VideoCuerrentDeviceChanged(object arg1, VideoCuerrentDeviceChangedEventArg arg2)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            var vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // The video option shows only while the main device scene has at least one device.
            folderVm.IsVideoShow = vm.MainDeviceScene.DeviceCollection.Count > 0;
        }

        #region [Methods]

        //Comparer class.
        private static IComparer<FileInfo> comparer = new FolderViewModelEx.FileLastTimeComparer();

        /// <summary>
        /// Returns the folder's files whose type FileTypeHelper recognises, sorted with the shared
        /// comparer. An empty or missing folder falls back to the user's Personal (Documents)
        /// folder, and any exception gives an empty array instead of null.
        /// </summary>
        internal static FileInfo[] ExtractDirectoryInfoamtion(string directory)
        {
            try
            {
                if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory)) directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var dirInfo = new DirectoryInfo(directory);
                FileInfo[] fileInfoArray = dirInfo.GetFiles().Where(file => FileTypeHelper.CheckFileType(file.FullName) != FileTypeEnum.Unknown).ToArray();
                Array.Sort(fileInfoArray, comparer);
                return fileInfoArray;
            }
            catch (Exception)
            {
                return new FileInfo[0];
            }
        }

        public static void RenameCompleted(EventCommandParameter obj)
        {
            var vm = ViewModelLocator.GetInstance().FolderViewModel;
            FolderPreviewModel model = vm.CurrentFile;
            try
            {
                // An unchanged name just leaves edit mode and touches nothing on disk.
                if (model.Name.Equals(model.NewName))
                {
                    model.IsEditable = false;
                    return;
                }
                // The new name must keep the old extension and its full path must pass
                // FileHelper.Valid with 248; otherwise a warning is shown, the file is not moved,
                // and edit mode still ends below.
                if (!FileHelper.MatchExtentName(model.NewName, model.Name) || !FileHelper.Valid(Path.Combine(Path.GetDirectoryName(model.Path), model.NewName), 248))
                {
                    try
                    {
                        ShowDialogHelper.ShowFileNameWarn();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex);
                    }
                    finally
                    {
                    }
                }
                else
                {
                    string currentDir = Path.GetDirectoryName(model.Path);
                    // CheckRenameRule may change the requested name for the target folder, and the
                    // changed name is the one used for the move and stored on the model.
                    model.NewName = FileHelper.CheckRenameRule(currentDir, model.NewName);
                    string currentPath = Path.Combine(currentDir, model.NewName);
                    // The model's name and path are updated only after File.Move succeeds; if the
                    // move throws, the catch ends edit mode and the model keeps its old values.
                    File.Move(model.Path, currentPath);
                    model.Name = model.NewName;
                    model.Path = currentPath;
                }

                model.IsEditable = false;
            }
            catch (Exception ex)
            {
                model.IsEditable = false;
                LogHelper.LogError(ex);
            }
        }

        public static void EnterKeyCommand(EventCommandParameter obj)
        {

            // Moves keyboard focus to the next element, which takes focus away from the element
            // that has it.
            TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
            UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
            if (keyboardFocus != null)
            {
                keyboardFocus.MoveFocus(tRequest);
            }
        }

        /// <summary>
        /// Set by DeleteFile and cleared on each of its exit paths or when the background delete
        /// ends; while true ListSelectedChanged returns early, so removals during a delete do not
        /// rebuild the selection.
        /// </summary>
        private static bool _isDeleting = false;
        /// <summary>
        /// Asks the user to confirm a delete and returns the answer. The text depends on counts:
        /// all files (nCount equals total) gives the whole-folder warning, more than one the
        /// multi-file one, and one the single one; for example 1 of 1 is the whole-folder case, 1
        /// of 5 the single one and 3 of 10 the multi one.
        /// </summary>
        internal static bool CheckDelete(string[] deleteList,int total)
        {
            bool result = false;
            int nCount = deleteList.Length;
            // An empty list never shows a dialog and also resets the deleting flag.
            if (nCount < 1)
            {
                _isDeleting = false;
                return false;
            }

            ClearWaringViewModel vm = ViewModelLocator.GetInstance().ClearWaringViewModel;
            // The dialog text on the shared warning view model is saved and written back after the
            // dialog, so other users of that view model keep their own text.
            string cacheContent = vm.WaringContent;
            string content = string.Empty;
            if (nCount == total)
            {
                content = LanguageHelper.CurrentModel.Package["Key_Folderview_Warn"];
            }
            else if (nCount > 1)
            {
                content = LanguageHelper.CurrentModel.Package["Key_Folderview_MultiWarn"];
            }
            else
            {
                content = LanguageHelper.CurrentModel.Package["Key_Folderview_SingleWarn"];
            }

            ShowDialogHelper.ShowWarningDialog(content);
            vm.WaringContent = cacheContent;
            // ConfirmClick is read after ShowWarningDialog returns, which relies on that dialog
            // being modal.
            if (BaseWaringViewModel.ConfirmClick)
            {
                result = true;
            }
            else
            {
                _isDeleting = false;
            }
            return result;
        }

        /// <summary>
        /// 删除多个文件
        /// </summary>
        /// <param name="obj"></param>
        public static void DeleteFile(EventCommandParameter obj)
        {
            _isDeleting = true;
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // When every selected file is still processing the delete is refused with a warning;
            // if only some are, those are left out of the delete list below.
            if (folderVm.CurrentFiles.All(s => s.IsProcessing))
            {
                ShowDialogHelper.ShowHotKeyWarn();
                _isDeleting = false;
                return;
            }
            var files = folderVm.CurrentFiles.Where(s => !s.IsProcessing).Select(s => s.Path).ToArray();
            int deleteCount = files.Length;
            if (!CheckDelete(files, folderVm.FileCollection.Count))
            {
                _isDeleting = false;
                return;
            }
            var processFactory = ViewModelLocator.GetInstance().ProcessWindow;
            var processWindow = processFactory.CreateOnlyProcessWindow(folderVm.ProcessDeleteText+"...", ViewModelLocator.MainViewInstance, true);
            processWindow.Show();
            // This flag is set while the delete runs and is reset on the UI thread when the
            // control task finishes.
            FileToIconConverter.IsDeleteing = true;

            #region

            var error = string.Empty;
            int deleteResult = 0;

            ConcurrentQueue<string> deletedFilesQueue = new ConcurrentQueue<string>();
            ConcurrentQueue<string> unDeletedFileQueue = new ConcurrentQueue<string>();

            bool isdeleteFinished = false;
            bool checkFinished = false;
            // Paths ending in pdf (checked case-sensitively) are deleted one at a time; all other
            // files are checked for locks and deleted in one batch.
            var pdfList = files.Where(s => s != null && s.EndsWith("pdf")).ToList();
            var normalList = files.Where(s => !pdfList.Contains(s));

            Task.Factory.StartNew(() =>
            {
                // A file that exists and is in use goes to the not-deleted queue; any other file,
                // including one that no longer exists, is queued for deleting and for removal from
                // the list.
                foreach (var file in normalList)
                {
                    //判断一下文件是否正在被访问
                    if (File.Exists(file) && FileIsLockedHelper.IsFileOccupied(file))
                    {
                        unDeletedFileQueue.Enqueue(file);
                    }
                    else
                    {
                        deletedFilesQueue.Enqueue(file);
                    }
                }
                return deletedFilesQueue.ToArray();
            }).ContinueWith(s =>
            {
                // checkFinished lets the control task start taking items from the queue now that
                // the lock check is done.
                checkFinished = true;
                foreach (var pdf in pdfList)
                {
                    // A return of 0 counts as success for each PDF; a success also drops its
                    // cached icon, and a failure lists the file in the warning shown at the end.
                    deleteResult = WindowsFileManager.DeleteFile(pdf, true, false, false, ref error);
                    if (deleteResult == 0)
                    {
                        deletedFilesQueue.Enqueue(pdf);
                        FileToIconConverter.GetInstance().DeleteValue(pdf);
                    }
                    else
                    {
                        unDeletedFileQueue.Enqueue(pdf);
                    }
                }
                deleteResult = -1;
                // s.Result is the array taken from the queue at the end of the lock check, so it
                // holds only the non-PDF files. A nonzero result is only logged, and the list
                // entries for those files are still removed by the control task.
                deleteResult = WindowsFileManager.DeleteFiles(s.Result, true, false, false, ref error);
                if (deleteResult != 0)
                {
                    LogHelper.LogError(error);
                }
                isdeleteFinished = true;

            });


            //控制线程，相应其他子线程
            Task.Factory.StartNew(() =>
            {
                var delCount = 1;
                var procFilename = string.Empty;
                // The loop runs until the delete task has finished and the queue is empty, taking
                // one item every 120 ms after the lock check, and until then it keeps looping
                // without work.
                while (true == !isdeleteFinished || deletedFilesQueue.Count > 0)
                {
                    if (checkFinished)
                    {
                        Thread.Sleep(120);
                        procFilename = string.Empty;
                        if (deletedFilesQueue.TryDequeue(out procFilename))
                        {
                            var fileName = procFilename;
                            ApplicationHelper.Invoke(() =>
                            {
                                // The progress text counts removed entries against deleteCount,
                                // which includes files that are later reported as not deleted.
                                processFactory.UpdatePageText($"{delCount++} / {deleteCount}");
                                try
                                {
                                    // First throws when no entry has the path, for example one
                                    // already removed by another handler; the catch logs it and
                                    // the loop goes on.
                                    folderVm.FileCollection.Remove(folderVm.FileCollection.First(s => s.Path == procFilename));
                                    FileToIconConverter.GetInstance().DeleteValue(fileName);
                                }
                                catch (Exception ex)
                                {
                                    LogHelper.LogError(ex);
                                }
                            });
                        }
                    }
                }
                // The 500 ms wait comes before the final UI update that clears the deleting flags
                // and closes the progress window.
                Thread.Sleep(500);
                ApplicationHelper.Invoke(() =>
                {
                    _isDeleting = false;
                    FileToIconConverter.IsDeleteing = false;
                    // Afterwards the last remaining file is selected, or when the list is empty a
                    // null selection is published so listeners clear their preview.
                    if (folderVm.FileCollection.Count > 0)
                    {
                        folderVm.CurrentFile = folderVm.FileCollection.LastOrDefault();
                    }
                    else
                    {
                        EventAggregator<FolderSelectedChangedEventArg>.Instance.Publish(null, new FolderSelectedChangedEventArg()
                        {
                            CurrentFile = null
                        });
                    }
                    processWindow.Close();
                    #region SHOWERRORMESSAGE
                    // Only the first file that was not deleted is named in the warning, with "..."
                    // added when there were more.
                    if (unDeletedFileQueue.Count > 0)
                    {
                        string unDeletedFileName = unDeletedFileQueue.First();
                        if (unDeletedFileQueue.Count > 1)
                        {
                            unDeletedFileName = unDeletedFileName.TrimEnd('\n').TrimEnd('\r') + "...";
                        }
                        try
                        {
                            ShowDialogHelper.ShowDeleteWarn(unDeletedFileName);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError(ex);
                        }
                    }
                    #endregion
                    CommandManager.InvalidateRequerySuggested();
                });
            });

            #endregion
        }

        /// <summary>
        /// 属性
        /// </summary>
        /// <param name="obj"></param>
        public static void Attribute(EventCommandParameter obj)
        {
            // Opens the shell properties for all selected files on a worker task; the menu point
            // is the origin of a new Point, so both coordinates are zero.
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            
            Task.Factory.StartNew(()=> {
                try
                {
                    var source = folderVm.CurrentFiles;
                    var list = new List<FileInfo>();
                    foreach (var fileModel in source)
                    {
                        list.Add(new FileInfo(fileModel.Path));
                    }
                    var test = new ShellHelpers();
                    var p = new Point();
                    test.ShowContextMenu(list.ToArray(), "properties", new System.Drawing.Point(Convert.ToInt32(p.X), Convert.ToInt32(p.Y)));
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });
           
        }
        /// <summary>
        /// Turns on the email and print menu flags, sets IsImage from the detected file type, lets
        /// the print service update the file's print state and, when the file exists, loads its
        /// attributes ignoring zero sizes and builds its description.
        /// </summary>
        private static void SetMenu(FolderPreviewModel currentFile)
        {
            currentFile.IsEmail = true;
            currentFile.IsPrint = true;
            if (!string.IsNullOrEmpty(currentFile.Path))
            {
                FileTypeEnum fileType = FileTypeHelper.CheckFileType(currentFile.Path);
                currentFile.IsImage = fileType == FileTypeEnum.Picture;
                IocContainer.Resolve<IPrint>().CanPrint(currentFile);
                if (File.Exists(currentFile.Path))
                {
                    FileHelper.LoadAttribute(currentFile.Path, currentFile, LoadModeEnum.IgnoreZeroSize);
                    currentFile.SetFileDescription();
                }
            }
        }

        /// <summary>
        /// 选择改变时触发
        /// </summary>
        /// <param name="obj"></param>
        public static void ListSelectedChanged(EventCommandParameter obj)
        {
            // Ignored while a delete is running, because its removals raise selection changes in
            // between.
            if (_isDeleting) return;
            var e = obj.EventArgs as SelectionChangedEventArgs;
            if (e == null) return;
            var items = e.AddedItems;
            var sender = obj.Sender as ListView;
            if (sender == null) return;
            if (sender.Items.Count > 0 && items.Count > 0)
            {
                // The last item added to the selection is scrolled into view.
                var item = items[items.Count - 1];
                int index = sender.Items.IndexOf(item);
                if (index >= 0)
                {
                    sender.ScrollIntoView(sender.Items[index]);
                }
            }
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // The IsSelected flags and CurrentFiles are rebuilt from the ListView's SelectedItems
            // on each change, so the view model always matches the control.
            foreach (FolderPreviewModel fileModel in folderVm.FileCollection)
            {
                fileModel.IsSelected = false;
            }
            folderVm.CurrentFiles.Clear();
            foreach (var item in sender.SelectedItems)
            {
                folderVm.CurrentFiles.Add(item as FolderPreviewModel);
            }

            foreach (var fileModel in folderVm.CurrentFiles)
            {
                fileModel.IsSelected = true;
            }
            // Only CurrentFile, not the whole multi-selection, gets its menu state refreshed and
            // is published to listeners.
            if (folderVm.CurrentFile != null)
            {
                SetMenu(folderVm.CurrentFile);
                EventAggregator<FolderSelectedChangedEventArg>.Instance.Publish(null, new FolderSelectedChangedEventArg()
                {
                    CurrentFile = folderVm.CurrentFile
                });
            }
        }

        public static void RenameFile(EventCommandParameter obj)
        {
            try
            {
                FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
                // Only turns on edit mode for CurrentFile; RenameCompleted does the move when
                // editing ends. Any exception, such as one with no CurrentFile, is logged.
                folderVm.CurrentFile.IsEditable = true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }


        }

        public static bool CanRenameFile(EventCommandParameter arg)
        {
            // Always true, so the rename command is never disabled.
            return true;
        }

        /// <summary>
        /// 录像状态改变时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void VideoRecordStatusChanged(object sender, VideoRecordStatusChangedEventArg eventArg)
        {
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            // The path being recorded is kept so CheckVideoFile can tell whether a selection
            // contains the file still in use by the recorder.
            folderVm.VideoRecordPath = eventArg.VideoRecordingPath;
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="obj"></param>
        public static void CopyFile(EventCommandParameter obj)
        {
            try
            {
                FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
                StringCollection pathCollection = new StringCollection();
                foreach (FolderPreviewModel row in folderVm.CurrentFiles)
                {
                    pathCollection.Add(row.Path);
                }
                // The paths go on the clipboard as a file drop list, so pasting in a file manager
                // copies the files.
                Clipboard.SetFileDropList(pathCollection);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static bool CanOperationFile(EventCommandParameter arg)
        {
            // Always true, so the file commands that use it are never disabled here.
            return true;
        }
        /// <summary>
        /// Returns true when a file in the source has exactly the path being recorded; a null
        /// source or no recording path gives false.
        /// </summary>
        private static bool CheckVideoFile(ICollection<FolderPreviewModel> source, FolderViewModel folderVm)
        {
            if (source == null) return false;
            else
            {
                if (!string.IsNullOrEmpty(folderVm.VideoRecordPath))
                {
                    foreach (FolderPreviewModel fileModel in source)
                    {
                        if (fileModel.Path.Equals(folderVm.VideoRecordPath)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="parameter"></param>
        public static void MouseDouble(EventCommandParameter parameter)
        {
            // Opens only when ClickCount is exactly 2, so a third click in a row does not open the
            // file again.
            if ((parameter.EventArgs as MouseButtonEventArgs).ClickCount == 2)
            {
                OpenFile(parameter);
            }
        }
        public static void OpenFile(EventCommandParameter parameter)
        {
            var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            Task.Factory.StartNew(() => {
                try
                {
                    // The file is opened with its shell association on a worker task, and a file
                    // that no longer exists is skipped.
                    if (!File.Exists(folderVm.CurrentFile.Path)) return;
                    var extName = Path.GetExtension(folderVm.CurrentFile.Path).ToLower();
                    // Files with these extensions open in a maximized window; all other files open
                    // with the default window style.
                    if (extName.EndsWith("jpg") || extName.EndsWith("png") || extName.EndsWith("bmp") || extName.EndsWith("tif") || extName.EndsWith("mp4"))
                    {
                        ProcessStartInfo info = new ProcessStartInfo(folderVm.CurrentFile.Path);
                        info.WindowStyle = ProcessWindowStyle.Maximized;
                        Process.Start(info);
                    }
                    else
                    {
                        Process.Start(folderVm.CurrentFile.Path);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });
        }

        public static void ShareImage(EventCommandParameter obj)
        {
            try
            {
                IShareImage shareImage = IocContainer.Resolve<IShareImage>();
                var folderVm = ViewModelLocator.GetInstance().FolderViewModel;
                // Only selected image files are uploaded; their paths are collected before the
                // worker starts.
                var images = folderVm.CurrentFiles.Where(vm => FileTypeHelper.CheckImage(vm.Path)).ToList();
                var uploadImageList = images.Select(fileModel => fileModel.Path).ToList();
                Task.Factory.StartNew(() =>
                {
                    // An empty or null result from ShareImages is treated as failure; otherwise a
                    // QR code is made for the returned link and the end event is published on the
                    // UI thread.
                    string allUrlLink = shareImage.ShareImages(uploadImageList);
                    if (!string.IsNullOrEmpty(allUrlLink))
                    {
                        string qrFilePath = shareImage.CreateQr(allUrlLink);
                        ApplicationHelper.Invoke(() =>
                        EventAggregator<ShareImageEndEventArg>.Instance.Publish(null, new ShareImageEndEventArg()
                        {
                            UrlLink = allUrlLink,
                            QrFilePath = qrFilePath
                        })
                        );
                    }
                    else
                    {
                        // On failure the QR window is closed and a self-closing error dialog shows
                        // the localized title, message and detail.
                        ApplicationHelper.Invoke(() =>
                        {
                            string errorString = LanguageHelper.CurrentPackage["Key_ShareImage_Error"];
                            string errorType = LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
                            string errorEx = LanguageHelper.CurrentPackage["Key_ShareImage_ErrorDetail"];
                            ApplicationHelper.Invoke(() =>
                            {
                                shareImage.CloseQrWindow();
                                ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { errorType, errorString, errorEx }).ShowDialog();
                            });
                        }
                        );
                    }

                });

                // The QR window opens on the calling thread right after the upload starts, so it
                // is already open while the upload runs.
                shareImage.OpenQrWindow();
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        #endregion//[Methods]       
    }

    #endregion//[event Handler]
}
