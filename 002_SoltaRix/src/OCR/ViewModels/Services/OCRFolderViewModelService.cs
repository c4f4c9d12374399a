/*
 * Static handlers behind the OCR folder panel: they fill the panel's file list from a directory,
 * then rename, open, copy, show properties for and delete its entries, and toggle selection.
 * LoadImages and SwitchPath both go through LoadingFolder, which reads the directory with
 * ExtractDirectoryInfoamtion, keeps recognised OCR file types, sorts them with the shared comparer
 * and makes the last one current. DeleteFile runs background tasks that check and delete files
 * while a second task drains a concurrent queue and removes each finished entry from
 * FileCollection on the UI thread. Opening a file, opening the folder and showing properties are
 * started inside Task.Factory.StartNew and return at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.Helpers.WindowsAPI;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.FolderViewModelEx;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;
using LanleVel.Log;

namespace SoltaRix.OCR.ViewModels.Services
{
    public class OCRFolderViewModelService
    {
        /// <summary>
        /// Shared by every ExtractDirectoryInfoamtion call to order the filtered files; the entry
        /// made current after a load is the last one in this order.
        /// </summary>
        static IComparer<FileInfo> comparer = new FileLastTimeComparer();
        #region function funcs
        /// <summary>
        /// The list is rebuilt first, then the navigation dictionary is built for the same
        /// CurrentPath.
        /// </summary>
        internal static void LoadImages(OCRFolderViewModel vm)
        {
            LoadingFolder(vm);
            OCRPathHelper.CreateDictByNavigationPath(vm.CurrentPath);
        }



        /// <summary>
        /// 重命名之后的操作
        /// </summary>
        internal static void RenameCompleted(OCRFolderPreviewModel currentFile)
        {
            // Edit mode is ended on every exit: unchanged name, rejected name, successful move, or
            // any exception.
            try
            {
                // An unchanged name leaves the disk untouched.
                if (currentFile.Name.Equals(currentFile.NewName))
                {
                    currentFile.IsEditable = false;
                    return;
                }
                // The new name must keep the old extension as MatchExtentName judges it, and the
                // full target path must pass Valid with 248 as its limit argument; otherwise Name
                // and Path stay as they were.
                if (!FileHelper.MatchExtentName(currentFile.NewName, currentFile.Name)
                    || !FileHelper.Valid(Path.Combine(Path.GetDirectoryName(currentFile.Path), currentFile.NewName), 248))
                {
                    // A failure to show the warning is only logged, and the rename is still
                    // abandoned below.
                    try
                    {
                        ShowDialogHelper.ShowFileNameWarn();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex);
                    }
                    currentFile.IsEditable = false;
                    return;
                }
                var destPath = Path.GetDirectoryName(currentFile.Path);
                // The result of CheckRenameRule replaces NewName, so the name checked against
                // destPath is the one moved to and stored.
                currentFile.NewName = FileHelper.CheckRenameRule(destPath, currentFile.NewName);
                string filePath = Path.Combine(destPath, currentFile.NewName);
                // File.Move throws if the target already exists or the source is gone; the catch
                // below then leaves Name and Path unchanged.
                File.Move(currentFile.Path, filePath);
                // Name and Path change only after the move succeeds, so the model keeps pointing
                // at the real file.
                currentFile.Name = currentFile.NewName;
                currentFile.Path = filePath;
                currentFile.IsEditable = false;
            }
            catch (Exception e)
            {
                currentFile.IsEditable = false;
                LogHelper.LogError(e);
            }
        }



        /// <summary>
        /// 切换路径
        /// </summary>
        internal static void SwitchPath(EventCommandParameter param)
        {
            OCRFolderViewModel vm = param.Parameter as OCRFolderViewModel;
            // The dialog opens at the current folder and may create folders; a cancelled dialog
            // changes nothing.
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog
            {
                ShowNewFolderButton = true,
                SelectedPath = vm.CurrentPath
            };
            var result = dialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                vm.CurrentPath = dialog.SelectedPath;
                // Subscribers get the new folder as a preview model that carries only Path, sent
                // before the list is reloaded.
                EventAggregator<OCRSelectFolderPreviewChangedEventArg>.Instance.Publish(null, new OCRSelectFolderPreviewChangedEventArg { OCRFolderModel = new OCRFolderPreviewModel { Path = dialog.SelectedPath } });
                LoadingFolder(vm);
                PathHelper.CreateDictByNavigationPath(vm.CurrentPath);
                //在todir图片改变保存的路径
                EventAggregator<OCROutputPathChangedEventArg>.Instance.Publish(null, new OCROutputPathChangedEventArg { CurrentPath = dialog.SelectedPath });
            }
        }
        /// <summary>
        /// Rebuilds FileCollection from the files of CurrentPath, then sets CurrentFile, its
        /// IsSelected flag and CurrentFiles from the result.
        /// </summary>
        private static void LoadingFolder(OCRFolderViewModel oCRFolderViewModel)
        {
            // The list shows the folder's files only, so a switched folder replaces the old list.
            FileInfo[] files = ExtractDirectoryInfoamtion(oCRFolderViewModel.CurrentPath);
            oCRFolderViewModel.FileCollection.Clear();
            foreach (var file in files)
            {
                //add img files
                oCRFolderViewModel.FileCollection.Add(new OCRFolderPreviewModel { Path = file.FullName, Name = file.Name });
            }

            // On an empty folder nothing stays chosen, so no picture of the previous list is shown
            // or exported.
            if (oCRFolderViewModel.FileCollection.Count > 0)
            {
                // Example: files sorted A, B, C make C the current file with IsSelected set, and
                // CurrentFiles becomes just C.
                oCRFolderViewModel.CurrentFile = oCRFolderViewModel.FileCollection.LastOrDefault();
                oCRFolderViewModel.CurrentFile.IsSelected = true;

                // CurrentFiles is cleared first so it never keeps a model from the previous list.
                oCRFolderViewModel.CurrentFiles.Clear();
                oCRFolderViewModel.CurrentFiles.Add(oCRFolderViewModel.FileCollection.LastOrDefault());
            }
            else
            {
                oCRFolderViewModel.CurrentFiles.Clear();
                oCRFolderViewModel.CurrentFile = null;
            }
        }
        static FileInfo[] ExtractDirectoryInfoamtion(string directory)
        {
            // A null or empty path falls back to the user's Personal (Documents) folder.
            if (string.IsNullOrEmpty(directory)) directory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            DirectoryInfo info = new DirectoryInfo(directory);
            // GetFiles lists only the top level, so subfolders are not scanned; a missing
            // directory makes it throw, and that exception reaches the caller.
            var fileInfos = info.GetFiles().Where(file => OCRFileTypeHelper.CheckFileType(file.FullName) != Enums.OCRFileTypeEnum.Unknown).ToArray();
            Array.Sort(fileInfos, comparer);
            return fileInfos;
        }



        /// <summary>
        /// 打开目录
        /// </summary>
        internal static void OpenPath(EventCommandParameter param)
        {
            OCRFolderViewModel viewModel = param.Parameter as OCRFolderViewModel;
            // Explorer is started with CurrentPath as its argument, and the command returns
            // without waiting for it.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                System.Diagnostics.Process.Start("explorer.exe", viewModel.CurrentPath);
            });
        }

        /// <summary>
        /// Both selection commands go through SelectCheck; obj must be the OCRFolderViewModel.
        /// </summary>
        internal static void UnSelectAll(object obj)
        {
            SelectCheck(false, obj);
        }
        internal static void SelectAll(object obj)
        {
            SelectCheck(true, obj);
        }

        #region OpenFile

        public static void OpenFile(string path)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    // A path that no longer exists is skipped; otherwise the shell opens the file
                    // with its associated program and start failures are logged.
                    if (!File.Exists(path)) return;
                    System.Diagnostics.Process.Start(path);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });
        }

        #endregion

        #region OpenFileForMenu

        private void OpenFileForMenu(IEnumerable<OCRFolderPreviewModel> files)
        {

        }

        #endregion

        #region CanExeCopy

        /// <summary>
        /// Returns true for every argument, so commands using it are always enabled.
        /// </summary>
        public static bool CanOperationFile(EventCommandParameter arg)
        {

            return true;
        }

        #endregion

        #region Execute ExeCopy

        public static void Attribute(IEnumerable<OCRFolderPreviewModel> files)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    List<FileInfo> listFi = new List<FileInfo>();
                    // files is enumerated inside the task, after Attribute has already returned to
                    // its caller.
                    foreach (OCRFolderPreviewModel file in files)
                    {
                        listFi.Add(new FileInfo(file.Path));
                    }
                    ShellHelpers sh = new ShellHelpers();
                    // A default Point is (0,0), so the properties request is made at screen point
                    // 0,0 with the "properties" verb.
                    Point pt = new Point();
                    sh.ShowContextMenu(listFi.ToArray(), "properties",
                        new System.Drawing.Point(Convert.ToInt32(pt.X),
                            Convert.ToInt32(pt.Y)));
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });

        }
        #endregion

        #region Delete
        /// <summary>
        /// Set when a delete starts; reset when it is refused, declined or finished.
        /// </summary>
        private static bool _isDeleting = false;

        /// <summary>
        /// Returns false without a dialog for an empty list; otherwise the message depends on
        /// counts. Example: 5 of 5 selected gives Key_Folderview_Warn, 2 of 5 MultiWarn, 1 of 5
        /// SingleWarn, and 1 of 1 gives Warn because the total test comes first.
        /// </summary>
        private static bool CheckDelete(string[] deleteList,int total)
        {
            var result = false;
            int length = deleteList.Length;
            if (length < 1)
            {
                _isDeleting = false;
                return false;
            }
            ClearWaringViewModel warningViewModel = ViewModelLocator.GetInstance().ClearWaringViewModel;
            // The shared warning view model's text is saved and restored around the dialog, so it
            // keeps its earlier content afterwards.
            var backUpText = warningViewModel.WaringContent;
            string showText = string.Empty;
            if (length == total)
            {
                 showText =LanguageHelper.CurrentModel.Package["Key_Folderview_Warn"];
            }
            else if (length > 1)
            {
                showText = LanguageHelper.CurrentModel.Package["Key_Folderview_MultiWarn"];
            }
            else
            {
                showText = LanguageHelper.CurrentModel.Package["Key_Folderview_SingleWarn"];
            }
            ShowDialogHelper.ShowWarningDialog(showText);
            warningViewModel.WaringContent = backUpText;
            // The answer is read from the static ConfirmClick once ShowWarningDialog returns.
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

        public static void DeleteFile(OCRFolderViewModel folderVm)
        {
            //make sure can be operated
            _isDeleting = true;
            // When every entry is both processing and selected, a hot-key warning is shown
            // instead; an empty list also satisfies All and lands here. With a mix, processing
            // entries are simply left out of deleteList.
            if (folderVm.FileCollection.All(s => s.IsProcessing && s.IsSelected))
            {
                ShowDialogHelper.ShowHotKeyWarn();
                _isDeleting = false;
                return;
            }
            var deleteList = folderVm.FileCollection.Where(s => !s.IsProcessing && s.IsSelected).Select(s => s.Path).ToArray();
            // Fixed before any deletion and shown as the total in the progress text, for example
            // "2 / 5".
            var deleteCount = deleteList.Length;
            if (!CheckDelete(deleteList, folderVm.FileCollection.Count))
            {
                _isDeleting = false;
                return;
            }

            var processFactory = ViewModelLocator.GetInstance().ProcessWindow;
            var processWindow = processFactory.CreateOnlyProcessWindow(folderVm.ProcessDeleteText + "...", ViewModelLocator.MainViewInstance, true);
            processWindow.Show();
            string error = string.Empty;
            int deleteResult = 0;
            ConcurrentQueue<string> deletedFilesQueue = new ConcurrentQueue<string>();
            ConcurrentQueue<string> unDeletedFileQueue = new ConcurrentQueue<string>();
            // Plain locals captured by both tasks: checkFinished lets the progress loop start,
            // isdeleteFinished lets it end once the queue is empty.
            var isdeleteFinished = false;
            var checkFinished = false;
            // Paths ending in "pdf" are deleted one by one so each result decides its queue; the
            // others are lock-checked and then deleted in one call.
            var pdfList = (deleteList.Where(s => s != null && s.EndsWith("pdf"))).ToList();
            // Lazy, so it is evaluated inside the first task.
            var normalList = deleteList.Where(s => !pdfList.Contains(s));
            Task.Factory.StartNew(() =>
            {
                foreach (var item in normalList)
                {
                    if (File.Exists(item))
                    {
                        // A locked file is held back and reported at the end; a file already gone
                        // counts as deleted so its entry is still removed.
                        if (FileIsLockedHelper.IsFileOccupied(item))
                        {
                            unDeletedFileQueue.Enqueue(item);
                        }
                        else
                        {
                            deletedFilesQueue.Enqueue(item);
                        }
                    }
                    else
                    {
                        deletedFilesQueue.Enqueue(item);
                    }

                }
                // This snapshot becomes s.Result for the bulk delete and is taken before any pdf
                // path is queued.
                return deletedFilesQueue.ToArray();
            }
            ).ContinueWith(s =>
            {
                // Set before the pdf deletes start, so the progress loop begins draining the
                // lock-checked paths while pdfs are still being deleted.
                checkFinished = true;
                foreach (var item in pdfList)
                {
                    // The code treats 0 as success; the pdf's cached icon is dropped at once.
                    deleteResult = WindowsFileManager.DeleteFile(item, true, false, false, ref error);
                    if (deleteResult == 0)
                    {
                        deletedFilesQueue.Enqueue(item);
                        FileToIconConverter.GetInstance().DeleteValue(item);
                    }
                    else
                    {
                        unDeletedFileQueue.Enqueue(item);
                    }
                }
                deleteResult = -1;
                // Non-pdf files go to DeleteFiles in one call; their entries were queued before
                // this call, and a non-zero result only logs the error text.
                deleteResult = WindowsFileManager.DeleteFiles(s.Result, true, false, false, ref error);
                if (deleteResult != 0)
                {
                    LogHelper.LogError(error);
                }
                isdeleteFinished = true;
            });
            Task.Factory.StartNew(() =>
            {
                int delCount = 1;
                string procFilename=string.Empty;
                // Keeps going until deletion is finished and the queue is empty, taking at most
                // one path per 120 ms round.
                while (!isdeleteFinished || deletedFilesQueue.Count > 0)
                {
                    if(!checkFinished)continue;
                    System.Threading.Thread.Sleep(120);
                    procFilename = string.Empty;
                    if (deletedFilesQueue.TryDequeue(out procFilename))
                    {
                       var fileName = procFilename;
                       // Removal and the counter update run on the UI thread, since FileCollection
                       // is the bound list.
                       ApplicationHelper.Invoke(new Action(() =>
                        {
                            processFactory.UpdatePageText(string.Format("{0} / {1}", delCount++, deleteCount));
                            try
                            {
                                // First throws when no entry has this path; the catch logs it and
                                // the loop carries on.
                                folderVm.FileCollection.Remove(folderVm.FileCollection.First(s => s.Path == procFilename));
                                FileToIconConverter.GetInstance().DeleteValue(fileName);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.LogError(ex);
                            }
                        }));
                    }
                }
                System.Threading.Thread.Sleep(500);
                ApplicationHelper.Invoke(new Action(() =>
                {
                    _isDeleting = false;
                    // The last remaining entry becomes current; with none left, subscribers are
                    // told no file is selected.
                    if (folderVm.FileCollection.Count > 0)
                    {
                        folderVm.CurrentFile = folderVm.FileCollection.LastOrDefault();
                    }
                    else
                    {
                        EventAggregator<OCRFolderSelectedChangedEventArg>.Instance.Publish(null, new OCRFolderSelectedChangedEventArg { CurrentFile = null });
                    }

                    processWindow.Close();
                    // Only the first locked path is named; with more than one, its trailing line
                    // break is trimmed and "..." appended.
                    if (unDeletedFileQueue.Count > 0)
                    {
                        string unDelfile = unDeletedFileQueue.First();
                        if (unDeletedFileQueue.Count > 1)
                        {
                            unDelfile = unDelfile.TrimEnd('\n').TrimEnd('\r') + "...";
                        }
                        try
                        {
                            ShowDialogHelper.ShowDeleteWarn(unDelfile);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError(ex);
                        }
                    }
                    // The refresh event goes out after the dialog, and requerying lets bound
                    // commands update their enabled state.
                    EventAggregator<OCRFolderRefresh>.Instance.Publish(null, null);
                    CommandManager.InvalidateRequerySuggested();
                }));
            });
        }
        #endregion

        #region CopyCommad
        public static void CopyFile(IEnumerable<OCRFolderPreviewModel> files)
        {
            try
            {
                StringCollection pathCollection = new StringCollection();
                // Only entries that are both selected and images are copied; with none,
                // SetFileDropList rejects the empty collection and the exception is logged.
                foreach (OCRFolderPreviewModel file in files.Where(o => o.IsSelected && o.IsImage))
                {
                    pathCollection.Add(file.Path);
                }

                System.Windows.Clipboard.SetFileDropList(pathCollection);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

        }
        #endregion

        /// <summary>
        /// Sets the two check flags opposite each other and shows only the button for the opposite
        /// action, then sets IsSelected on every entry. Example: true gives SelectAllCheck true,
        /// UnSelectAllCheck false, select-all collapsed and unselect-all visible.
        /// </summary>
        private static void SelectCheck(bool isCheched, object obj)
        {
            var viewModel = obj as OCRFolderViewModel;
            viewModel.SelectAllCheck = isCheched;
            viewModel.UnSelectAllCheck = !isCheched;
            if (isCheched)
            {
                viewModel.SelectAllCheckVisible = Visibility.Collapsed;
                viewModel.UnSelectAllCheckVisible = Visibility.Visible;
            }
            else
            {
                viewModel.SelectAllCheckVisible = Visibility.Visible;
                viewModel.UnSelectAllCheckVisible = Visibility.Collapsed;
            }
            if (viewModel != null && viewModel.FileCollection != null)
            {
                var count = viewModel.FileCollection.Count;
                for (int index = 0; index < count; index++)
                {
                    viewModel.FileCollection[index].IsSelected = isCheched;
                }

            }
        }

        #endregion
        public static void Hidden(OCRFolderViewModel ocrFolderViewModel)
        {
            // Toggles only between Collapsed and Visible; Hidden is left as it is.
            switch (ocrFolderViewModel.Visibility)
            {
                case Visibility.Collapsed: ocrFolderViewModel.Visibility = Visibility.Visible;
                    break;
                case Visibility.Visible: ocrFolderViewModel.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }

    }
}
