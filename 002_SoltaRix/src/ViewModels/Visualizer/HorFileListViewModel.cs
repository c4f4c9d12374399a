/*
 * Keeps a horizontal strip of file items for a visualizer panel. The strip holds an observable
 * list of FolderPreviewModel entries, a current item, a 1-based FileNumber on each entry, and the
 * width and visibility values the view binds to. Items are added by AddItem, reordered by drag and
 * drop, duplicated on disk by CopyFileItem, and removed by DeleteOneItem or ClearAll. Both removal
 * paths run through the private DeleteFile(string[]…), which deletes files on background tasks and
 * removes list entries on the UI thread before running the caller's callback. LoadedCommand must
 * run first, because hit testing, width sizing and clearing the selection all read the stored
 * view.
 */
namespace SoltaRix.ViewModels.Visualizer
{
    using LanleVel.MVVM.Framework;

    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using SoltaRix.EventHandlers.FolderPanel;
    using SoltaRix.EventHandlers.VisualizerPanel;
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.WindowsAPI;
    using SoltaRix.Models.FolderView;
    using SoltaRix.ViewModels.Services;
    using SoltaRix.Views;

    using LanleVel.Log;

    public class HorFileListViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Starting width only. SetListViewWidth replaces it as soon as items are added or removed.
        /// </summary>
        private double listViewWidth = 300;
        /// <summary>
        /// The strip starts hidden. AddItem and LoadingFolder show it, and the ClearAll callback
        /// hides it again.
        /// </summary>
        private Visibility visible = Visibility.Collapsed;
        private FolderPreviewModel currentFile;
        private ObservableCollection<FolderPreviewModel> fileCollection = new ObservableCollection<FolderPreviewModel>();
        private string processDeleteText;
        private string fileCopyText;
        private string fileDeleteText;
        private string clearAllText;
        /// <summary>
        /// Assigned only in Loaded from the command parameter. AddItem scrolls through it with a
        /// null-conditional, but SetListViewWidth, GetCurrentIndex and OnListDrag read it directly.
        /// </summary>
        private HorFileListView listView;
        #endregion
        #region Properties
        public double ListViewWidth
        {
            get { return listViewWidth; }
            set
            {
                listViewWidth = value;
                RaisePropertyChanged("ListViewWidth");
            }
        }
        public Visibility Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                RaisePropertyChanged("Visible");
            }
        }
        public ObservableCollection<FolderPreviewModel> FileCollection
        {
            get { return fileCollection; }
            set
            {
                fileCollection = value;
                RaisePropertyChanged("FileCollection");
            }
        }

        /// <summary>
        /// Acts as the target of the CopyFile and DeleteFile commands, and is the item whose
        /// FileNumber and path ListSelectedChanged publishes.
        /// </summary>
        public FolderPreviewModel CurrentFile
        {
            get { return currentFile; }
            set
            {
                currentFile = value;
                RaisePropertyChanged("CurrentFile");
            }
        }
        public string ProcessDeleteText
        {
            get { return processDeleteText; }
            set
            {
                processDeleteText = value;
                RaisePropertyChanged("ProcessDeleteText");
            }
        }
        public string FileCopyText
        {
            get { return fileCopyText; }
            set
            {
                fileCopyText = value;
                RaisePropertyChanged("FileCopyText");
            }
        }
        public string FileDeleteText
        {
            get { return fileDeleteText; }
            set
            {
                fileDeleteText = value;
                RaisePropertyChanged("FileDeleteText");
            }
        }
        public string ClearAllText
        {
            get { return clearAllText; }
            set
            {
                clearAllText = value;
                RaisePropertyChanged("ClearAllText");
            }
        }
        /// <summary>
        /// Each command is created in InitializedCommand and wraps a handler that receives the
        /// sender and event args as an EventCommandParameter.
        /// </summary>
        public ICommand CopyFileCommand { get; set; }
        public ICommand DeleteFileCommand { get; set; }
        public ICommand ClearAllCommand { get; set; }
        public ICommand ListSelectedChangedCommand { get; set; }
        public ICommand LoadedCommand { get; set; }
        public ICommand OnListDragCommand { get; set; }
        public ICommand ListMouseMoveCommand { get; set; }
        public ICommand OnDragOverCommand { get; set; }
        #endregion
        #region Methods
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            ListSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(ListSelectedChanged);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            DeleteFileCommand = new DelegateCommand<EventCommandParameter>(DeleteFile);
            ClearAllCommand = new DelegateCommand<EventCommandParameter>(ClearAll);
            ListMouseMoveCommand = new DelegateCommand<EventCommandParameter>(ListMouseMove);
            OnListDragCommand = new DelegateCommand<EventCommandParameter>(OnListDrag);
            OnDragOverCommand = new DelegateCommand<EventCommandParameter>(OnDragOver);
            CopyFileCommand = new DelegateCommand<EventCommandParameter>(CopyFile);
        }

        protected override void RegisterLanguageHandle()
        {
            // ProcessDeleteText and FileDeleteText read the same key. ProcessDeleteText with "..."
            // appended also becomes the title of the delete progress window.
            var lanPackage = LanguageHelper.CurrentModel.Package;
            ProcessDeleteText = lanPackage["Key_Remove"];
            FileCopyText = lanPackage["Key_ShareImage_Copy"];
            FileDeleteText = lanPackage["Key_Remove"];
            ClearAllText = lanPackage["BOOKCLEANUPKEY"];
        }
        private void CopyFile(EventCommandParameter parameter)
        {
            try
            {
                // The clipboard gets a file drop list with a single path, so the current file can
                // be pasted as a file rather than as text. Any exception, including one from a
                // null CurrentFile, is logged and not rethrown.
                StringCollection paths = new StringCollection();
                paths.Add(CurrentFile.Path);
                System.Windows.Clipboard.SetFileDropList(paths);
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }
        /// <summary>
        /// 当拖拽鼠标移动时触发的事件
        /// </summary>
        /// <param name="parameter">元素和事件参数</param>
        private void OnDragOver(EventCommandParameter parameter)
        {
            var eventargs = parameter.EventArgs as DragEventArgs;
            var listView = parameter.Sender as ListView;
            // Only drags carrying the IList format that ListMouseMove sets up are handled. The
            // item under the pointer is scrolled into view, so dragging near an edge reveals
            // hidden items.
            if (eventargs.Data.GetDataPresent(typeof(System.Collections.IList)))
            {
                int currentIndex = GetCurrentIndex(new GetPositionDelegate(eventargs.GetPosition));
                if (currentIndex > -1)
                {
                    FolderPreviewModel targetItem = FileCollection[currentIndex];
                    if (targetItem != null)
                    {
                        listView.ScrollIntoView(targetItem);
                    }
                }
            }
        }

        /// <summary>
        /// 当拖拽开始时触发的事件，主要设置拖拽的值
        /// </summary>
        /// <param name="parameter">元素和事件参数</param>
        private void ListMouseMove(EventCommandParameter parameter)
        {
            var eventargs = parameter.EventArgs as MouseEventArgs;
            var listView = parameter.Sender as ListView;
            if (eventargs.LeftButton == MouseButtonState.Pressed)
            {
                // The selection is wrapped under the IList type key. DoDragDrop blocks until the
                // drop ends, and OnDragOver and OnListDrag run during that call.
                var items = listView.SelectedItems;
                DataObject dataObject = new DataObject(typeof(System.Collections.IList), items);
                if (items.Count > 0)
                {
                    DragDrop.DoDragDrop(listView, dataObject, DragDropEffects.Move);
                }
            }
        }

        private void OnListDrag(EventCommandParameter parameter)
        {
            var eventargs = parameter.EventArgs as DragEventArgs;
            if (eventargs.Data.GetDataPresent(typeof(System.Collections.IList)))
            {
                var data = eventargs.Data.GetData(typeof(System.Collections.IList)) as System.Collections.IList;
                // The drop index is found by hit testing the item containers, not by reading the
                // list's selection.
                int currentIndex = GetCurrentIndex(new GetPositionDelegate(eventargs.GetPosition));
                if (currentIndex > -1)
                {
                    // Each dragged item is moved to the same drop index in turn, and its position
                    // is looked up again every time because earlier moves shift indexes. Example:
                    // with [A,B,C,D], dropping A onto C gives Move(0,2), which yields [B,C,A,D].
                    for (int i = 0; i < data.Count; i++)
                    {
                        FileCollection.Move(FileCollection.IndexOf(data[i] as FolderPreviewModel), currentIndex);
                    }
                    this.listView.FileListView.SelectedItems.Clear();
                }
                // FileNumber is rewritten to match the new positions 1..n. This runs even when the
                // drop missed every item.
                if (FileCollection.Count > 0)
                {
                    for (int i = 0; i < FileCollection.Count; i++)
                    {
                        FileCollection[i].FileNumber = i + 1;
                    }
                }
                if (currentIndex >= 0)
                {
                    // The item now sitting at the drop index becomes current.
                    CurrentFile = FileCollection[currentIndex];
                }
            }
        }

        /// <summary>
        /// Scans the containers in order and returns the first one whose bounds contain the
        /// pointer. It returns -1 when the pointer is over no item or when containers are not
        /// ready.
        /// </summary>
        private int GetCurrentIndex(GetPositionDelegate getPosition)
        {
            int index = -1;
            for (int i = 0; i < listView.FileListView.Items.Count; ++i)
            {
                ListViewItem item = GetListViewItem(i);
                if (item != null && this.IsMouseOverTarget(item, getPosition))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition)
        {
            // Both the bounds and the pointer position are measured relative to the target itself,
            // so they share one coordinate space.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = getPosition((IInputElement)target);
            return bounds.Contains(mousePos);
        }

        private ListViewItem GetListViewItem(int index)
        {
            // Returns null while the generator is still building containers. ContainerFromIndex
            // also returns null for items that have no realized container.
            if (listView.FileListView.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;
            return listView.FileListView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
        }
        /// <summary>
        /// Lets the hit test take a position function from either a drag event or a mouse event.
        /// </summary>
        private delegate Point GetPositionDelegate(IInputElement element);
        /// <summary>
        /// 删除所有文件迷糊
        /// </summary>
        private void ClearAll(EventCommandParameter parameter)
        {
            // The command path always asks for confirmation before deleting.
            ClearAll(true);
        }
        /// <summary>
        /// 删除所有文件迷糊
        /// </summary>
        public void ClearAll(bool isShowDialog)
        {
            // Items flagged IsProcessing are left out, so they stay in the list. The callback
            // still hides the strip, sets the width to 0 and publishes a count of zero.
            var deleteList = FileCollection.Where(s => !s.IsProcessing).Select(s => s.Path).ToArray();
            this.DeleteFile(deleteList, isShowDialog, () =>
            {
                Visible = Visibility.Collapsed;
                ListViewWidth = 0;
                EventAggregator<SMShotCountChangedEventArg>.Instance.Publish(this, new SMShotCountChangedEventArg { Type = 1, AllCount = 0, CurrentIndex = 0 });
            });
        }

        /// <summary>
        /// 删除单个文件
        /// </summary>
        private void DeleteFile(EventCommandParameter parameter)
        {
            // Deletes the current item without a dialog, because DeleteOneItem passes false. By
            // the time the callback runs, DeleteFile has already made the last remaining item
            // current. Example: deleting the 2nd of 5 items renumbers the rest 1..4 and publishes
            // AllCount 4 and CurrentIndex 4.
            DeleteOneItem(CurrentFile.FolderPreviewItemKey, () =>
            {
                SetListViewWidth();

                //拷贝删除文件，需要重新整理一下数据
                int index = 0;
                if (FileCollection.Count > 0)
                {
                    for (int i = 0; i < FileCollection.Count; i++)
                    {
                        FileCollection[i].FileNumber = i + 1;
                    }
                    index = CurrentFile.FileNumber;
                }
                EventAggregator<SMShotCountChangedEventArg>.Instance.Publish(this, new SMShotCountChangedEventArg { Type = 1, AllCount = FileCollection.Count, CurrentIndex = index });
            });
        }

        /// <summary>
        /// Set to true when a deletion starts, and reset to false when the dialog cancels it or the
        /// completion step runs.
        /// </summary>
        private bool _isDeleting = false;
        private void Loaded(EventCommandParameter parameter)
        {
            // The command parameter is the view itself. It is stored for the hit testing and
            // sizing done elsewhere.
            listView = parameter.Parameter as HorFileListView;
        }

        /// <summary>
        /// 执行指定文件夹的图片加载
        /// </summary>
        public void LoadingFolder(string folderPath)
        {
            // If the folder yields no files, the current list is left as it is.
            var fileArry = FolderViewModelService.ExtractDirectoryInfoamtion(folderPath);
            if (fileArry.Count() <= 0)
                return;
            if (FileCollection != null && FileCollection.Count > 0)
                FileCollection.Clear();
            Visible = Visibility.Visible;
            // No items are added here. Each file path is only published as a type-0 count-changed
            // event, and adding the items is left to whatever handles those events.
            foreach (var item in fileArry)
            {
                EventAggregator<SMShotCountChangedEventArg>.Instance.Publish(null, new SMShotCountChangedEventArg { ImgPath = item.FullName, Type = 0 });
            }
        }

        /// <summary>
        /// ListView item发生改变
        /// </summary>
        private void ListSelectedChanged(EventCommandParameter parameter)
        {
            if (CurrentFile == null || FileCollection == null)
                return;
            // Nothing is published when the current item's file is missing from disk. The
            // published Index is the 1-based FileNumber, not the list position.
            if (string.IsNullOrEmpty(CurrentFile.Path) || !File.Exists(CurrentFile.Path))
                return;
            EventAggregator<SMIndexChangedEventArg>.Instance.Publish(this, new SMIndexChangedEventArg
            {
                Index = CurrentFile.FileNumber,
                AllCount = FileCollection.Count,
                CurrentImagePath = CurrentFile.Path
            });
        }

        public void AddItem(string filePath, bool isImage = true)
        {
            // The new item is numbered one past the current count, which matches the last position
            // when numbering is contiguous.
            int index = FileCollection.Count + 1;
            var addFile = new FolderPreviewModel
            {
                FolderPreviewItemKey = Guid.NewGuid().ToString(),
                Path = filePath,
                IsImage = isImage,
                Name = PathHelper.GetFileNameByFullPath(filePath),
                FileNumber = index
            };
            FileCollection.Add(addFile);
            // The new item becomes current, and the view scrolls to it.
            CurrentFile = FileCollection.LastOrDefault();
            Visible = Visibility.Visible;
            SetListViewWidth();
            listView?.FileListView.ScrollIntoView(CurrentFile);
        }

        private void SetListViewWidth()
        {
            // The width is 100 per item plus 125, until 100 × count reaches the view's actual
            // width, after which it equals that width. Example: 3 items give 425, and with an
            // actual width of 800, 8 items give 800.
            if ((100 * FileCollection.Count) >= listView.ActualWidth)
            {
                ListViewWidth = listView.ActualWidth;
            }
            else
            {
                ListViewWidth = 100 * FileCollection.Count + 125;
            }
        }
        public void DeleteOneItem(string itemKey, Action action)
        {
            // An unknown key does nothing, and the callback is not run.
            var file = FileCollection.FirstOrDefault(o => o.FolderPreviewItemKey == itemKey);
            if (file != null)
            {
                DeleteFile(new string[] { file.Path }, false, action);
            }
        }
        private void DeleteFile(string[] deleteList, bool isShowDialog, Action action)
        {

            // Deletion goes through these stages: an optional confirmation, a progress window, a
            // background check-and-delete task, and a second task that removes finished paths from
            // the list on the UI thread. The completion step then runs the callback and reports
            // any files that were not deleted.
            _isDeleting = true;
            var deleteCount = deleteList.Length;
            if (isShowDialog)
            {
                // If the user declines the confirmation, nothing is deleted, no progress window
                // appears, and the callback is skipped.
                if (!FolderViewModelService.CheckDelete(deleteList, FileCollection.Count))
                {
                    _isDeleting = false;
                    return;
                }
            }
            var processFactory = ViewModelLocator.GetInstance().ProcessWindow;
            var processWindow = processFactory.CreateOnlyProcessWindow(this.ProcessDeleteText + "...", ViewModelLocator.MainViewInstance, true);
            // show process window.
            processWindow.Show();
            FileToIconConverter.IsDeleteing = true;
            int result = 0;
            var error = string.Empty;
            // PDFs are picked out by a case-sensitive "pdf" ending and deleted one by one. All
            // other files are deleted later in a single batch call.
            var pdfList = deleteList.Where(s => s != null && s.EndsWith("pdf")).ToList();
            var normalList = deleteList.Where(s => !pdfList.Contains(s));
            // Paths in deletedFilesQueue are removed from the list. Paths in unDeletedFileQueue
            // are reported to the user at the end.
            var deletedFilesQueue = new ConcurrentQueue<string>();
            var unDeletedFileQueue = new ConcurrentQueue<string>();
            bool isdeleteFinished = false;
            bool checkFinished = false;
            Task.Factory.StartNew(() =>
            {
                foreach (var item in normalList)
                {
                    // Non-PDF files that exist and are held open by another process are set aside.
                    // Everything else goes into the batch, including paths that no longer exist.
                    if (File.Exists(item) && FileIsLockedHelper.IsFileOccupied(item))
                    {
                        unDeletedFileQueue.Enqueue(item);
                        continue;
                    }
                    deletedFilesQueue.Enqueue(item);
                }
                // At this point the queue holds only non-PDF paths, because PDFs are enqueued
                // later. This snapshot is what the continuation passes to the batch delete.
                return deletedFilesQueue.ToArray();
            }).ContinueWith(s =>
            {
                // Opens the drain loop. The non-PDF paths already queued can therefore leave the
                // list before the batch delete below has run.
                checkFinished = true;
                //删除pdf文件
                foreach (var item in pdfList)
                {
                    result = WindowsFileManager.DeleteFile(item, true, false, false, ref error);
                    // A result of zero counts as success, so the path is queued for list removal
                    // and its icon cache entry is dropped.
                    if (result == 0)
                    {
                        deletedFilesQueue.Enqueue(item);
                        FileToIconConverter.GetInstance().DeleteValue(item);
                    }
                    else
                    {
                        unDeletedFileQueue.Enqueue(item);
                    }
                }

                result = -1;
                // A failed batch result is only logged. The non-PDF paths stay queued and are
                // removed from the list either way.
                result = WindowsFileManager.DeleteFiles(s.Result, true, false, false, ref error);
                if (result != 0)
                {
                    LogHelper.LogError(error);
                }
                isdeleteFinished = true;
            });

            Task.Factory.StartNew(() =>
            {
                int delCount = 1;
                string procFilename = string.Empty;
                // The loop spins without sleeping until checkFinished is set. After that it takes
                // one path every 120 ms, and it exits once deletion has finished and the queue is
                // empty.
                while (!isdeleteFinished || deletedFilesQueue.Count > 0)
                {
                    if (!checkFinished)
                        continue;
                    Thread.Sleep(120);
                    procFilename = string.Empty;
                    if (deletedFilesQueue.TryDequeue(out procFilename))
                    {
                        var fileName = procFilename;
                        Action invokeAction = () =>
                        {
                            // The counter advances on the UI thread against the total requested.
                            // Example: 3 selected with 1 locked shows 1 / 3, then 2 / 3.
                            processFactory.UpdatePageText(string.Format("{0} / {1}", delCount++, deleteCount));
                            try
                            {
                                // First throws if the path is no longer in the list. That
                                // exception is caught and logged, and the loop continues.
                                FileCollection.Remove(FileCollection.First(s => s.Path == procFilename));
                                FileToIconConverter.GetInstance().DeleteValue(fileName);
                            }
                            catch (Exception e)
                            {
                                LogHelper.LogError(e);
                            }
                        };
                        ApplicationHelper.Invoke(invokeAction);
                    }
                }
                // After a short pause, the rest of the completion work runs on the UI thread.
                Thread.Sleep(500);
                ApplicationHelper.Invoke(() =>
                {

                    _isDeleting = false;
                    FileToIconConverter.IsDeleteing = false;
                    if (FileCollection.Count > 0)
                    {
                        // The last item becomes current before the callback runs, and the
                        // single-item delete command reads it when publishing its index.
                        this.CurrentFile = FileCollection.LastOrDefault();
                    }

                    if (action != null) action();
                    processWindow.Close();
                    if (unDeletedFileQueue.Count > 0)
                    {
                        // Only the first failed path is shown, with "..." appended when more than
                        // one file failed.
                        var unDeletedFile = unDeletedFileQueue.First();
                        if (unDeletedFileQueue.Count > 1)
                        {
                            unDeletedFile = unDeletedFile.TrimEnd('\n').TrimEnd('\r') + "...";
                        }
                        try
                        {
                            ShowDialogHelper.ShowDeleteWarn(unDeletedFile);
                        }
                        catch (Exception e)
                        {
                            LogHelper.LogError(e);
                        }
                    }
                    // Asks WPF to re-evaluate CanExecute, since the list has changed.
                    CommandManager.InvalidateRequerySuggested();
                });
            });
        }
        public void CopyFileItem(string itemKey)
        {
            var file = FileCollection.FirstOrDefault(o => o.FolderPreviewItemKey == itemKey);
            if (file != null)
            {
                // The copy's name adds "_Copy" before the extension, repeating until the name is
                // free. Example: a.png becomes a_Copy.png, or a_Copy_Copy.png if that already
                // exists. Exceptions from File.Copy are not caught here.
                var copyFile = Path.Combine(Path.GetDirectoryName(file.Path), Path.GetFileNameWithoutExtension(file.Path) + "_Copy" + Path.GetExtension(file.Path));
                while (File.Exists(copyFile))
                {
                    copyFile = Path.Combine(Path.GetDirectoryName(copyFile), Path.GetFileNameWithoutExtension(copyFile) + "_Copy" + Path.GetExtension(copyFile));
                }
                File.Copy(file.Path, copyFile);
                var index = file.FileNumber + 1;
                int insertIndex = 0;
                // Items numbered after the source shift up by one, and the insert position is set
                // just after the source's slot. Example: with numbers 1..4, copying item 2
                // renumbers items 3 and 4 to 4 and 5, and the copy takes number 3.
                for (int i = 0; i < FileCollection.Count; i++)
                {
                    if (FileCollection[i].FileNumber > file.FileNumber)
                    {
                        FileCollection[i].FileNumber++;
                    }
                    // This test runs after the increment, and the source itself is never
                    // incremented, so it finds the source's position.
                    if (FileCollection[i].FileNumber == file.FileNumber)
                    {
                        insertIndex = i + 1;
                    }
                }
                var copyFileViewModel = new FolderPreviewModel
                {
                    FolderPreviewItemKey = Guid.NewGuid().ToString(),
                    Path = copyFile,
                    IsImage = file.IsImage,
                    Name = PathHelper.GetFileNameByFullPath(copyFile),
                    FileNumber = index
                };
                FileCollection.Insert(insertIndex, copyFileViewModel);
                // The copy becomes current. It is not scrolled into view, and the width is not
                // recalculated.
                CurrentFile = copyFileViewModel;
            }
        }
        #endregion
    }
}
