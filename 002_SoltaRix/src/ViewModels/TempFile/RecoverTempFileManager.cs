/*
 * Recovers work left in temporary files. It probes each navigation page for temp files, asks the
 * user whether to recover them, then reads them on a background task and binds the results to each
 * page's TempFileParameter. Book pages are read into shared local collections. Multi and merge
 * pages are cached in the allMutliPage and allMergePage dictionaries keyed by NavigationEnum and
 * copied out during binding. Directory work is queued on the dispatcher, and UI updates go through
 * ApplicationHelper.Invoke. The progress window created in InitializedAttribute is shown before
 * reading and closed after binding, with its page text driven by the
 * TempFileLoadingProcessEventArg subscription made in InitializedCommand.
 */
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Enums;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.Services.SubWindows;
using SoltaRix.Helpers;

namespace SoltaRix.ViewModels.TempFile
{
    /// <summary>
    /// 恢复临时文件管理类
    /// </summary>
    public class RecoverTempFileManager : BaseViewModel
    {
        #region MultiEven
        /// <summary>
        /// Multi临时文件k-v
        /// </summary>
        readonly Dictionary<NavigationEnum, List<MultiPageModel>> allMutliPage = new Dictionary<NavigationEnum, List<MultiPageModel>>();

        /// <summary>
        ///  Merge临时文件k-v
        /// </summary>
        readonly Dictionary<NavigationEnum, List<MergePageModel>> allMergePage = new Dictionary<NavigationEnum, List<MergePageModel>>();

        #endregion	

        #region Properties
        /// <summary>
        /// Holds the result of the most recent probe and persists on the instance between calls.
        /// </summary>
        private bool isHaveTempFiles = false;
        public bool IsHasRecover { get; set; }

        private string warningText;
        /// <summary>
        /// Created in InitializedAttribute. InitialzationTempFiles shows and closes processWindow,
        /// so that setup must run first.
        /// </summary>
        private IProcessWindowFactory processWindowFactory;
        private Window processWindow;
        #endregion

        /// <summary>
        /// 初始化临时文件
        /// </summary>
        /// <remarks>如无: 创建临时文件目录</remarks>
        /// <remarks>如有: 切换线程-读取临时文件</remarks>
        public void InitialzationTempFiles(ObservableCollection<BaseNavigationViewModel> navigationVmObc)
        {
            try
            {
                // Probes pages in order and stops at the first page with files. A probe that
                // throws is logged, counted as no files, and the loop moves on to the next page.
                foreach (BaseNavigationViewModel temp in navigationVmObc)
                {
                    try
                    {
                        isHaveTempFiles = IocContainer.Resolve<IRecoverTempFile>().IsHaveTempFiles(temp.Navigation);
                        if (isHaveTempFiles)
                            break;
                    }
                    catch (Exception ex)
                    {
                        isHaveTempFiles = false;
                        LogHelper.LogError(ex);
                    }
                }

                // No page has temp files, so the method only ensures each page's temp directory
                // exists. The work is queued on the dispatcher so the caller returns at once.
                if (!isHaveTempFiles)
                {
                    //异步创建临时文件目录
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        foreach (BaseNavigationViewModel temp in navigationVmObc)
                        {
                            PathHelper.CreateTemplePath(temp.Navigation);
                        }
                    }));
                    return;
                }
                //提示警告信息-临时文件
                ShowDialogHelper.ShowRecTempWarn();
                // ConfirmClick is read as the user's answer to the warning. Declining deletes the
                // whole temp path, discarding the old files, and then recreates an empty directory
                // for every page.
                if (!BaseWaringViewModel.ConfirmClick)
                {
                    //异步-创建临时文件目录(删除文件夹)
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        PathHelper.DeleteTemplePath();
                        foreach (BaseNavigationViewModel temp in navigationVmObc)
                        {
                            PathHelper.CreateTemplePath(temp.Navigation);
                        }
                    }));
                    return;
                }
                // These two locals are shared by the whole reading loop. Each book page that is
                // read replaces both lists, so with several book navigations the last one read is
                // what the binding step gives to every book page.
                ObservableCollection<BookPageModel> bookPageList = new ObservableCollection<BookPageModel>();
                ObservableCollection<BookSinglePageModel> coverBookPage = new ObservableCollection<BookSinglePageModel>();
                //显示临时文件-进度条控制层
                processWindow.Show();
                //异线程读取临时文件
                Task.Factory.StartNew(() =>
                {
                    //读取所有临时文件目录
                    try
                    {
                        foreach (BaseNavigationViewModel baseNavigationViewModel in navigationVmObc)
                        {
                            // Re-probes every page, because the first loop stopped at the first
                            // page that had files.
                            bool exists = IocContainer.Resolve<IRecoverTempFile>().IsHaveTempFiles(baseNavigationViewModel.Navigation);
                            if (exists == false)
                                continue;
                            //设置状态层文本
                            ApplicationHelper.Invoke(() =>
                            {
                                // Updates the progress text through ApplicationHelper.Invoke, as
                                // every step on this worker task that touches the window or view
                                // models does.
                                processWindowFactory.UpdateContentText(baseNavigationViewModel.Title);
                            });
                            //辨识类型，读取相关属性
                            if (baseNavigationViewModel.IsBook)
                            {
                                #region Book
                                // A book contributes its base pages and its cover pages, both read
                                // from the page's process directory.
                                bookPageList = GetBookPages(baseNavigationViewModel.Navigation);
                                var dirIndex = PathHelper.GetProcessDirByNavigationEnum(baseNavigationViewModel.Navigation);
                                coverBookPage = new ObservableCollection<BookSinglePageModel>(
                                                IocContainer.Resolve<IRecoverTempFile>().ReadCoverPageFormFiles(dirIndex));
                                #endregion
                            }
                            else
                            {
                                #region Other
                                // Non-book pages fill the multi and merge caches. A second call
                                // for the same navigation would throw from Dictionary.Add and end
                                // the loop through the catch below.
                                InitializedFilesByNavigationEnum(baseNavigationViewModel.Navigation);
                                #endregion
                            }
                        }
                    }

                    catch (Exception e)
                    {
                        // A read failure stops the remaining pages from being read, but the
                        // binding step below still runs with whatever was read.
                        LogHelper.LogError(e);
                    }
                    // Binding walks every page, including those skipped above for having no files.
                    ApplicationHelper.Invoke(() =>
                     {
                         #region 绑定VM类属性
                         foreach (BaseNavigationViewModel temp in navigationVmObc)
                         {
                             if (temp.IsBook)
                             {
                                 // Covers map by index: index 0 goes to LeftCover and index 1 to
                                 // RightCover. With one cover only LeftCover is set, and with none
                                 // both keep their current values.
                                 for (int i = 0; i < 2; i++)
                                 {
                                     if (i < coverBookPage.Count)
                                     {
                                         if (i == 0)
                                             ViewModelLocator.GetInstance().TempFileViewModel.LeftCover = coverBookPage[i];
                                         else if (i == 1)
                                             ViewModelLocator.GetInstance().TempFileViewModel.RightCover = coverBookPage[i];
                                     }
                                 }
                                 // Copied into a new collection so each book page gets its own
                                 // ObservableCollection, even though the source list is shared.
                                 temp.TempFileParameter.BookPageCollection = new ObservableCollection<BookPageModel>(bookPageList);
                                 if (temp.TempFileParameter.BookPageCollection.Count <= 0)
                                     continue;
                                 // The last page becomes current and is marked checked. An empty
                                 // list leaves CurrentBookPage untouched because of the continue
                                 // above.
                                 BookPageModel bookPage = temp.TempFileParameter.BookPageCollection.LastOrDefault();
                                 if (bookPage != null)
                                 {
                                     bookPage.BeamChecked = true;
                                     temp.TempFileParameter.CurrentBookPage = bookPage;
                                 }
                             }
                             else
                             {
                                 // Always assigned, so a page with no cached multi files ends up
                                 // with an empty collection.
                                 temp.TempFileParameter.MultiFileCollection = GetMultiPages(temp.Navigation);
                                 if (temp.TempFileParameter.MultiFileCollection.Count > 0)
                                 {
                                     MultiPageModel multiCurrentFile = temp.TempFileParameter.MultiFileCollection.LastOrDefault();
                                     if (multiCurrentFile != null)
                                     {
                                         multiCurrentFile.BeamChecked = true;
                                         temp.TempFileParameter.MultiCurrentFile = multiCurrentFile;
                                     }
                                 }

                                 ObservableCollection<MergePageModel> mergePageCollection = GetMergePages(temp.Navigation);
                                 // With no merge pages, the previous MergeFileCollection and
                                 // current merge file are kept as they were.
                                 if (mergePageCollection.Count <= 0)
                                     continue;
                                 temp.TempFileParameter.MergeFileCollection = mergePageCollection;
                                 MergePageModel mergeCurrentFile = temp.TempFileParameter.MergeFileCollection.LastOrDefault();
                                 if (mergeCurrentFile != null)
                                 {
                                     mergeCurrentFile.BeamChecked = true;
                                     temp.TempFileParameter.MergeCurrentFile = mergeCurrentFile;
                                     // The first and last paths come from the two ends of the
                                     // collection. With three pages they are indices 0 and 2; with
                                     // one page both name the same file.
                                     temp.TempFileParameter.FirstImagePath = mergePageCollection[0].FileInfo.Path;
                                     temp.TempFileParameter.LastImagePath = mergePageCollection[mergePageCollection.Count - 1].FileInfo.Path;
                                     temp.TempFileParameter.MergePreviewLeftIsVisibility = false;
                                     temp.TempFileParameter.MergePreviewRightIsVisibility = false;
                                 }
                             }
                         }
                         #endregion
                         //临时文件读取完成-进度条状态层-关闭
                         processWindow.Close();
                     });

                });
            }
            catch (System.Exception ex)
            {
                // Covers only the synchronous part of the method. Exceptions thrown on the worker
                // task never reach this catch.
                LogHelper.LogError(ex.Message);
            }
        }

        /// <summary>
        /// 获取众图页面基础信息
        /// </summary>
        /// <param name="navigationEnum">页面类别</param>
        /// <returns></returns>
        private ObservableCollection<MultiPageModel> GetMultiPages(NavigationEnum navigationEnum)
        {
            // Returns a fresh copy of the cached list, or an empty collection for a page that was
            // never read, so binding never receives null.
            return allMutliPage.ContainsKey(navigationEnum) ? new ObservableCollection<MultiPageModel>(allMutliPage[navigationEnum]) : new ObservableCollection<MultiPageModel>();
        }

        /// <summary>
        /// 获取合图页面基础信息
        /// </summary>
        /// <param name="navigationEnum"></param>
        /// <returns></returns>
        private ObservableCollection<MergePageModel> GetMergePages(NavigationEnum navigationEnum)
        {
            // Same copy-or-empty rule as GetMultiPages, applied to the merge cache.
            return allMergePage.ContainsKey(navigationEnum) ? new ObservableCollection<MergePageModel>(allMergePage[navigationEnum]) : new ObservableCollection<MergePageModel>();
        }

        /// <summary>
        /// 获取书籍页面基础信息
        /// </summary>
        /// <param name="navigation"></param>
        /// <returns></returns>
        private ObservableCollection<BookPageModel> GetBookPages(NavigationEnum navigation)
        {
            // Reads a book's base page records from the process directory mapped to its navigation
            // value.
            var dirIndex = PathHelper.GetProcessDirByNavigationEnum(navigation);
            List<BookPageModel> bookPages = IocContainer.Resolve<IRecoverTempFile>().ReadBookBasePageFormFiles(dirIndex);
            return new ObservableCollection<BookPageModel>(bookPages);
        }

        private void InitializedFilesByNavigationEnum(NavigationEnum navigation)
        {
            var dirIndex = PathHelper.GetProcessDirByNavigationEnum(navigation);
            // Pages without a process directory are skipped, so GetMultiPages and GetMergePages
            // return empty collections for them.
            if (string.IsNullOrEmpty(dirIndex))
                return;
            allMutliPage.Add(navigation, IocContainer.Resolve<IRecoverTempFile>().ReadMultiPageListFormDir(dirIndex));
            allMergePage.Add(navigation, IocContainer.Resolve<IRecoverTempFile>().ReadMergePageListFormDir(dirIndex));
        }

        protected override void InitializedAttribute()
        {
            processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
            // Created once here and reused for every show and close in InitialzationTempFiles.
            processWindow = processWindowFactory.CreateProcessWindowNoCancel(null, ViewModelLocator.MainViewInstance, null);
        }

        /// <summary>
        /// Subscribes to the shared progress event, and each published ProcessText becomes the
        /// progress window's page text.
        /// </summary>
        protected override void InitializedCommand()
        {
            #region Even
            /* 进度条状态更新 */
            EventAggregator<TempFileLoadingProcessEventArg>.Instance.Event += (s, e) =>
            {
                //设置状态层文本
                processWindowFactory.UpdatePageText(e.ProcessText);
            };
            #endregion
        }

        protected override void RegisterLanguageHandle()
        {
            // Caches the recovery warning text from the current language model.
            var table = LanguageHelper.CurrentModel.Package;
            warningText = table["Key_TempFile_Recover"];
        }
    }
}
