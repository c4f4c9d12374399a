/*
 * Backs the visitor screen. It keeps every visitor record in AllRecogModels and shows them 18 at a
 * time in RecogModels, the page the data grid binds to. LoadExcelData fills the full list on a
 * worker thread from the first sheet of a workbook, starting after its first row.
 * UpdateVisitorInfoEvent appends each new recognition and jumps to the last page. Scrolling or
 * wheeling past the top or bottom of the grid steps the page selector, taken from the view in
 * Loaded, through ChangePage. Renames and deletes change the in-memory lists at once and then
 * rewrite the workbook in the background, where sheet row n+1 holds the record at index n of
 * AllRecogModels.
 */
using SoltaRix.Views;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.ViewModels.Services;
using System.Windows.Controls.Primitives;
using SoltaRix.Controls;
using NPOI.HSSF.UserModel;
using System.Threading.Tasks;
using System.IO;
using SoltaRix.Models.NavigationBar;
using System.Diagnostics;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.EventHandlers.NavigationBar;
using LanleVel.Log;
using SoltaRix.Models.TempFile;
using System.Windows.Data;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// 访客
    /// </summary>
    public class VisitorOptionViewModel : BaseViewModel
    {
        #region 界面布局属性控制

        /// <summary>
        /// Star share of the first grid row. With RowTwoHeight at 5*, it gets 4.5 of the 9.5 parts
        /// the two rows share. QuitFullScreen restores these same two values, so keep them in step.
        /// </summary>
        private GridLength rowOneHeight = new GridLength(4.5, GridUnitType.Star);

        public GridLength RowOneHeight
        {
            get { return rowOneHeight; }
            set
            {
                rowOneHeight = value;
                RaisePropertyChanged("RowOneHeight");
            }
        }

        private GridLength rowTwoHeight = new GridLength(5, GridUnitType.Star);

        public GridLength RowTwoHeight
        {
            get { return rowTwoHeight; }
            set
            {
                rowTwoHeight = value;
                RaisePropertyChanged("RowTwoHeight");
            }
        }

        private bool isShowVideoView = true;

        //默认显示
        public bool IsShowVideoView
        {
            get { return isShowVideoView; }
            set
            {
                isShowVideoView = value;
                RaisePropertyChanged("IsShowVideoView");
            }
        }

        /// <summary>
        /// Set true by FullScreen and false by QuitFullScreen, together with the two row heights.
        /// </summary>
        private bool isScreenFull = false;

        public bool IsScreenFull
        {
            get { return isScreenFull; }
            set
            {
                isScreenFull = value;
                RaisePropertyChanged("IsScreenFull");
            }
        }


        #endregion



        #region 多语言属性
        /// <summary>
        /// The label strings below are filled from the current language package in
        /// RegisterLanguageHandle. Each is keyed as Key_Visitor_ plus its property name.
        /// </summary>
        private string faceCaptureWinTitle;

        public string FaceCaptureWinTitle
        {
            get { return faceCaptureWinTitle; }
            set
            {
                faceCaptureWinTitle = value;
                RaisePropertyChanged("FaceCaptureWinTitle");
            }
        }

        private string idCardWinTitle;

        public string IdCardWinTitle
        {
            get { return idCardWinTitle; }
            set
            {
                idCardWinTitle = value;
                RaisePropertyChanged("IdCardWinTitle");
            }
        }


        private string notesHeader;

        public string NotesHeader
        {
            get { return notesHeader; }
            set
            {
                notesHeader = value;
                RaisePropertyChanged("NotesHeader");
            }
        }
        private string timeHeader;

        public string TimeHeader
        {
            get { return timeHeader; }
            set
            {
                timeHeader = value;
                RaisePropertyChanged("TimeHeader");
            }
        }
        private string dateHeader;

        public string DateHeader
        {
            get { return dateHeader; }
            set
            {
                dateHeader = value;
                RaisePropertyChanged("DateHeader");
            }
        }
        private string nameHeader;

        public string NameHeader
        {
            get { return nameHeader; }
            set
            {
                nameHeader = value;
                RaisePropertyChanged("NameHeader");
            }
        }
        private string photoHeader;

        public string PhotoHeader
        {
            get { return photoHeader; }
            set
            {
                photoHeader = value;
                RaisePropertyChanged("PhotoHeader");
            }
        }

        //历史按钮
        private string historyText;

        public string HistoryText
        {
            get { return historyText; }
            set
            {
                historyText = value;
                RaisePropertyChanged("HistoryText");
            }
        }
        //查询按钮
        private string lookupText;

        public string LookUpText
        {
            get { return lookupText; }
            set
            {
                lookupText = value;
                RaisePropertyChanged("LookUpText");
            }
        }
        //退出全屏按钮
        private string quitFullScreenText;

        public string QuitFullScreenText
        {
            get { return quitFullScreenText; }
            set
            {
                quitFullScreenText = value;
                RaisePropertyChanged("QuitFullScreenText");
            }
        }
        //全屏按钮
        private string fullScreenText;

        public string FullScreenText
        {
            get { return fullScreenText; }
            set
            {
                fullScreenText = value;
                RaisePropertyChanged("FullScreenText");
            }
        }


        /// <summary>
        /// Starts false and first becomes true when the delayed first load in Loaded finishes.
        /// Rename also turns it off while it writes the sheet. Both re-enable it when their work
        /// ends, whether it failed or not.
        /// </summary>
        private bool isToolBtnEnable;

        public bool IsToolBtnEnable
        {
            get { return isToolBtnEnable; }
            set
            {
                isToolBtnEnable = value;
                RaisePropertyChanged("IsToolBtnEnable");
            }
        }

        #endregion



        #region 分页信息
        /// <summary>
        /// This view model's own page counters. ShowLastItems sets both to ceil(count / 18), so
        /// they are 0 only while the list is empty. ChangePage steps the selector's view model
        /// instead of these.
        /// </summary>
        private int _curruntPage = 0;

        public int CurruntPage
        {
            get { return _curruntPage; }
            set
            {
                _curruntPage = value;
                RaisePropertyChanged("CurruntPage");
            }
        }
        private int _totalPage = 0;

        public int TotalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                RaisePropertyChanged("TotalPage");
            }
        }
        /// <summary>
        /// The page selector from the view, set in Loaded. ChangePage, ShowLastItems and DeleteOne
        /// all use it, so they expect Loaded to have run first.
        /// </summary>
        PageSelector selectCtrl;

        public PageSelector SelectCtrl
        {
            get { return selectCtrl; }
            set { selectCtrl = value; }
        }
        /// <summary>
        /// Index into RecogModels, the visible page, not into AllRecogModels; -1 means no row is
        /// selected. FindAllIndexByPath maps it to the full list.
        /// </summary>
        private int curSelectedIndex = -1;

        public int CurSelectedIndex
        {
            get { return curSelectedIndex; }
            set
            {
                curSelectedIndex = value;
                RaisePropertyChanged("CurSelectedIndex");
            }
        }

        /// <summary>
        /// Holds only the rows of the current page, at most 18. ShowByIndex and ShowLastItems clear
        /// it and refill it from AllRecogModels.
        /// </summary>
        private ObservableCollection<VisitorRecogModel> recogModels = new ObservableCollection<VisitorRecogModel>();

        public ObservableCollection<VisitorRecogModel> RecogModels
        {
            get { return recogModels; }
            set
            {
                recogModels = value;
                RaisePropertyChanged("RecogModels");
            }
        }

        /// <summary>
        /// Image path of the latest recognition or of the selected row. CombineImageClick opens
        /// whatever it holds.
        /// </summary>
        private string merageImagePath;

        /// <summary>
        /// 合成图片路径
        /// </summary>
        public string MerageImagePath
        {
            get { return merageImagePath; }
            set
            {
                merageImagePath = value;
                RaisePropertyChanged("MerageImagePath");
            }
        }

        /// <summary>
        /// 分页，存储模型
        /// </summary>
        public ObservableCollection<VisitorRecogModel> AllRecogModels = new ObservableCollection<VisitorRecogModel>();

        /// <summary>
        /// 是否首次加载完成
        /// </summary>
        private bool IsFirstLoaded { get; set; }

        /// <summary>
        /// Excel路径
        /// </summary>
        private String ExcelPath { get; set; }

        /// <summary>
        /// The sheet deletes, run one after another so two never write the file at once.
        /// </summary>
        private Task excelDeleteTask = Task.Factory.StartNew(() => { });

        /// <summary>
        /// 记录鼠标是否按下
        /// </summary>
        private bool IsScrollMosueDown { get; set; }
        #endregion

        /// <summary>
        /// 视频
        /// </summary>
        public VideoManagerViewModel VideoManagerVM { get; set; }

        #region 命令绑定



        /// <summary>
        /// 控件加载事件
        /// </summary>
        public ICommand LoadCommand { get; set; }

        /// <summary>
        /// 控件卸载事件，主要用来保存配置
        /// </summary>
        public ICommand UnLoadCommand { get; set; }

        /// <summary>
        /// datagrid选择事件
        /// </summary>
        public ICommand DataSelectionChangedCommand { get; set; }


        /// <summary>
        /// 打开名字编辑框
        /// </summary>
        public ICommand EditNameCommand { get; set; }

        /// <summary>
        /// 删除一条识别记录
        /// </summary>
        public ICommand DeleteOneCommand { get; set; }


        /// <summary>
        /// 全屏按钮
        /// </summary>
        public ICommand FullViewCommand { get; set; }

        /// <summary>
        /// 退出全屏按钮
        /// </summary>
        public ICommand QuitFullViewCommand { get; set; }

        /// <summary>
        /// 查询按钮
        /// </summary>
        public ICommand LookupCommand { get; set; }

        /// <summary>
        /// 历史按钮
        /// </summary>
        public ICommand HistoryCommand { get; set; }

        /// <summary>
        /// 混合图片单击事件
        /// </summary>
        public ICommand CombineImageClickCommand { get; set; }

        /// <summary>
        /// 小图单击事件
        /// </summary>
        public ICommand SmallImageClickCommand { get; set; }

        /// <summary>
        /// 名字修改事件
        /// </summary>
        public ICommand RenameCommand { get; set; }


        /// <summary>
        /// Bound to the grid's scroll changes. It acts only while IsScrollMosueDown is set by the
        /// ScrollViewer mouse commands below.
        /// </summary>
        public ICommand ScrollChangedCommand { get; set; }

        /// <summary>
        /// 鼠标滚轮事件
        /// </summary>
        public ICommand DataMouseWhellCommand { get; set; }

        /// <summary>
        /// ScrollViewer 鼠标放开
        /// </summary>
        public ICommand ScrollViewerMouseUpCommand { get; set; }

        /// <summary>
        /// ScrollViewer 鼠标按下
        /// </summary>
        public ICommand ScrollViewerMouseDownCommand { get; set; }

        #endregion


        /// <summary>
        /// Takes the shared video manager view model from the locator, so the view can bind to it
        /// through VideoManagerVM.
        /// </summary>
        protected override void InitializedAttribute()
        {
            VideoManagerVM = ViewModelLocator.GetInstance().VideoManagerViewModel;
        }

        /// <summary>
        /// Subscribes this instance to UpdateVisitorInfoEventArg events, then wires each command to
        /// its handler. Commands typed on EventCommandParameter receive the routed event args, the
        /// sender and a parameter from the view.
        /// </summary>
        protected override void InitializedCommand()
        {
            EventAggregator<UpdateVisitorInfoEventArg>.Instance.Event += UpdateVisitorInfoEvent;

            LoadCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            DataSelectionChangedCommand = new DelegateCommand<EventCommandParameter>(DataSelectionChanged);
            EditNameCommand = new DelegateCommand<Object>(EditName);
            DeleteOneCommand = new DelegateCommand<Object>(DeleteOne);
            FullViewCommand = new DelegateCommand<Object>(FullScreen);
            QuitFullViewCommand = new DelegateCommand<Object>(QuitFullScreen);
            LookupCommand = new DelegateCommand<Object>(Lookup);
            HistoryCommand = new DelegateCommand<Object>(History);
            CombineImageClickCommand = new DelegateCommand<EventCommandParameter>(CombineImageClick);
            SmallImageClickCommand = new DelegateCommand<EventCommandParameter>(SmallImageClick);
            RenameCommand = new DelegateCommand<EventCommandParameter>(Rename);
            ScrollChangedCommand = new DelegateCommand<EventCommandParameter>(ScrollChanged);
            DataMouseWhellCommand = new DelegateCommand<EventCommandParameter>(DataMouseWhell);
            ScrollViewerMouseDownCommand = new DelegateCommand<EventCommandParameter>(ScrollViewerMouseDown);
            ScrollViewerMouseUpCommand = new DelegateCommand<EventCommandParameter>(ScrollViewerMouseUp);

        }
        /// <summary>
        /// 多语言注册
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Reads each label from LanguageHelper.CurrentPackage by key. Each setter raises a
            // change notification, so bound text follows whenever this runs.
            FullScreenText = LanguageHelper.CurrentPackage["Key_Visitor_FullScreenText"];
            QuitFullScreenText = LanguageHelper.CurrentPackage["Key_Visitor_QuitFullScreenText"];
            LookUpText = LanguageHelper.CurrentPackage["Key_Visitor_LookUpText"];
            HistoryText = LanguageHelper.CurrentPackage["Key_Visitor_HistoryText"];
            PhotoHeader = LanguageHelper.CurrentPackage["Key_Visitor_PhotoHeader"];
            DateHeader = LanguageHelper.CurrentPackage["Key_Visitor_DateHeader"];
            TimeHeader = LanguageHelper.CurrentPackage["Key_Visitor_TimeHeader"];
            NameHeader = LanguageHelper.CurrentPackage["Key_Visitor_NameHeader"];
            NotesHeader = LanguageHelper.CurrentPackage["Key_Visitor_NotesHeader"];
            IdCardWinTitle = LanguageHelper.CurrentPackage["Key_Visitor_IdCardWinTitle"];
            FaceCaptureWinTitle = LanguageHelper.CurrentPackage["Key_Visitor_FaceCaptureWinTitle"];
        }

        #region 事件
        /// <summary>
        /// 更新界面
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void UpdateVisitorInfoEvent(Object arg1, UpdateVisitorInfoEventArg arg2)
        {
            // The body is queued to the UI thread through the dispatcher, because it changes
            // collections bound to the grid. The handler itself returns at once.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A record is added only when the collection has entries. The keys Name, Date,
                // Time and Notes are read by name, and the row's image is the event's
                // MerageImagePath.
                if (arg2.Collection != null && arg2.Collection.Count > 0)
                {
                    var model = new VisitorRecogModel()
                    {
                        Name = arg2.Collection["Name"],
                        Date = arg2.Collection["Date"],
                        Time = arg2.Collection["Time"],
                        Notes = arg2.Collection["Notes"],
                        ImageFile = new FileModel() { Path = arg2.MerageImagePath }

                    };
                    AllRecogModels.Add(model);
                    // Jumps to the last page, where the new record is, and selects it.
                    ShowLastItems();
                }
                // Updated even when no record was added, so the combined image still follows the
                // latest event.
                MerageImagePath = arg2.MerageImagePath;
            }));
        }

        /// <summary>
        /// mouse leftup
        /// </summary>
        /// <param name="parameter"></param>
        private void ScrollViewerMouseUp(EventCommandParameter parameter)
        {
            // Ends the drag, so ScrollChanged ignores scrolling from here on.
            IsScrollMosueDown = false;
        }

        /// <summary>
        /// mouse leftdown
        /// </summary>
        /// <param name="parameter"></param>
        private void ScrollViewerMouseDown(EventCommandParameter parameter)
        {
            IsScrollMosueDown = true;          
        }

        /// <summary>
        /// mouse event
        /// </summary>
        /// <param name="parameter"></param>
        private void DataMouseWhell(EventCommandParameter parameter)
        {
            // Wheel paging. When the grid is already at its top and the wheel turns up, or at its
            // bottom and the wheel turns down, the page changes.
            MouseWheelEventArgs args = parameter.EventArgs as MouseWheelEventArgs;
            DataGrid myDataGrid = parameter.Parameter as DataGrid;
            ScrollViewer svHood = null;
            // Looks for the grid's ScrollViewer among its direct children and their children. The
            // outer break ends the search only on a direct-child match, so a later grandchild
            // match replaces an earlier one.
            int num = VisualTreeHelper.GetChildrenCount(myDataGrid);
            for (int i = 0; i < num; i++)
            {
                var obj = VisualTreeHelper.GetChild(myDataGrid, i);
                int count = VisualTreeHelper.GetChildrenCount(obj);
                if (count > 0)
                {
                    for (int j = 0; j < count; j++)
                    {
                        if (VisualTreeHelper.GetChild(obj, j) is ScrollViewer)
                        {
                            svHood = (ScrollViewer)VisualTreeHelper.GetChild(obj, j);
                            break;
                        }
                    }
                }
                else
                    if (obj is ScrollViewer)
                    {
                        svHood = (ScrollViewer)VisualTreeHelper.GetChild(myDataGrid, i);
                        break;
                    }
            }

            // No ScrollViewer in the first two levels of the tree means there is nothing to page.
            if (svHood == null)
            {
                return;
            }

            double verticatOffSet = svHood.VerticalOffset;
            double viewPortHeight = svHood.ViewportHeight;
            double extentHeight = svHood.ExtentHeight;

            // A positive Delta is the wheel turning up. Paging back needs the offset to be exactly
            // 0. Paging on needs offset plus viewport to equal the extent exactly. Example: extent
            // 30, viewport 12 and offset 18 is the bottom, so ChangePage(2) moves one page on.
            if (args.Delta > 0)
            {
                if (verticatOffSet == 0.0)
                {
                    ChangePage(0);
                }
            }
            else
            {
                if (verticatOffSet + viewPortHeight == extentHeight)
                {
                    ChangePage(2);
                }
            }
        }

        /// <summary>
        /// 界面滚动
        /// </summary>
        /// <param name="parameter"></param>
        private void ScrollChanged(EventCommandParameter parameter)
        {
            // Only the user's dragging turns the page (the wheel pages in DataMouseWhell); the
            // list's own reloads and the cells' text boxes scroll too.
            if (!IsScrollMosueDown)
                return;
            // The original source is the ScrollViewer that scrolled, and its offsets decide the
            // status passed to ChangePage.
            ScrollChangedEventArgs args = parameter.EventArgs as ScrollChangedEventArgs;
            ScrollViewer scrollViewer = args.OriginalSource as ScrollViewer;

            // Status codes shared with ChangePage are 0 for top, 1 for in between and 2 for
            // bottom; the -1 is always overwritten below. Example: offset 0 gives 0 and steps back
            // a page. Offset 18 with viewport 12 and extent 30 gives 2 and steps on. Offset 5
            // gives 1, which changes nothing.
            int barStatus = -1;

            double verticatOffSet = scrollViewer.VerticalOffset;
            double viewPortHeight = scrollViewer.ViewportHeight;
            double extentHeight = scrollViewer.ExtentHeight;

            if (verticatOffSet != 0.0)
            {
                if (verticatOffSet + viewPortHeight == extentHeight)
                {
                    //拉到底
                    barStatus = 2;
                }
                else
                {
                    //不处于底部
                    barStatus = 1;
                }
            }
            else
            {
                barStatus = 0;
            }

            ChangePage(barStatus);
        }

        #endregion

        /// <summary>
        /// 根据状态改变页码
        /// </summary>
        /// <param name="barStatus"></param>
        private void ChangePage(int barStatus)
        {
            // Works on the selector's view model rather than on this class's CurruntPage and
            // TotalPage.
            PageSelectorViewModel psvm = SelectCtrl.DataContext as PageSelectorViewModel;

            // Status 2 advances while the selector's page is below its total. Status 0 goes back
            // while the page is above 1. Both then call CallBackForPageInfo, and any other status
            // leaves the page alone. Example: page 3 of 3 at the bottom stays on 3.
            if (barStatus == 2)
            {
                //滚动到底一页
                if (psvm.CurruntPage < psvm.TotalPage)
                {
                    psvm.CurruntPage++;
                    psvm.CallBackForPageInfo();
                }
            }
            else if (barStatus == 0)
            {
                if (psvm.CurruntPage > 1)
                {
                    psvm.CurruntPage--;
                    psvm.CallBackForPageInfo();
                }
            }
        }


        /// <summary>
        /// 全屏
        /// </summary>
        /// <param name="obj"></param>
        private void FullScreen(Object obj)
        {
            //隐藏视频界面
            RowOneHeight = GridLength.Auto;
            // Auto sizes row one to its content, and 1* gives row two all the remaining height.
            RowTwoHeight = new GridLength(1, GridUnitType.Star);
            IsScreenFull = true;

            VisitorOptionView myview = obj as VisitorOptionView;
        }
        /// <summary>
        /// 退出全屏
        /// </summary>
        /// <param name="obj"></param>
        private void QuitFullScreen(Object obj)
        {
            //取消全屏
            RowOneHeight = new GridLength(4.5, GridUnitType.Star);
            // Restores the same 4.5* and 5* split the fields start with.
            RowTwoHeight = new GridLength(5, GridUnitType.Star);
            IsScreenFull = false;

            VisitorOptionView myview = obj as VisitorOptionView;
        }
        /// <summary>
        /// 名字编辑完成回调
        /// </summary>
        /// <param name="parameter"></param>
        private void Rename(EventCommandParameter parameter)
        {
            // Runs when a name edit ends; the sender TextBox holds the new name. The row is found
            // through FindAllIndexByPath, so the selection must still be on the edited row.
            TextBox tx = parameter.Sender as TextBox;
            string nameStr = tx.Text;

            int index = FindAllIndexByPath();
            if (index > -1)
            {
                // Nothing is written when no row maps. Otherwise the tool buttons stay disabled
                // until the save task and its continuation finish.
                IsToolBtnEnable = false;

                //保存名字
                Task.Factory.StartNew(() =>
                {
                    // Rereads the current file from disk on a worker thread, so deletes written
                    // earlier are included. If the file is gone, nothing is saved.
                    HSSFWorkbook workBook = new HSSFWorkbook();
                    if (!File.Exists(ExcelPath))
                    {
                        return;
                    }

                    using (FileStream fileStream = File.OpenRead(ExcelPath))
                    {
                        workBook = new HSSFWorkbook(fileStream);
                        var sheet = workBook.GetSheetAt(0);
                        if (sheet == null)
                        {
                            workBook.Close();
                            return;
                        }

                        // Sheet rows are one ahead of AllRecogModels because row 0 is the header
                        // that LoadExcelData skips. Example: the fourth record, index 3, is sheet
                        // row 4, and the name goes into its column 2.
                        var row = sheet.GetRow(index + 1);
                        if (row != null)
                        {
                            var cell = row.GetCell(2);
                            cell.SetCellValue(nameStr);
                        }
                    }

                    //保存到excle
                    FileStream savefileStream = new FileStream(ExcelPath, FileMode.Create);
                    // The file was truncated by FileMode.Create, so the edited workbook replaces
                    // it whole. The read stream is already closed because its using block has
                    // ended.
                    workBook.Write(savefileStream);
                    savefileStream.Close();
                    workBook.Close();
                }).ContinueWith(r =>
                {
                    // The continuation runs after success or failure. A failure is logged, the
                    // table-editing flag set in EditName is cleared, and the buttons are
                    // re-enabled on the UI thread.
                    if (r.IsFaulted)
                    {
                        LogHelper.LogError(r.Exception.GetBaseException().Message);
                    }
                    MainViewModelService.IsTabelEditing = false;

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        IsToolBtnEnable = true;
                    }));
                });
            }
        }

        /// <summary>
        /// 小图单击事件
        /// </summary>
        /// <param name="parameter"></param>
        private void SmallImageClick(EventCommandParameter parameter)
        {
            try
            {
                // Requires a selection and a non-empty page, then reads the selected row's image
                // path. Process.Start opens that file with the shell's default program.
                if (CurSelectedIndex >= 0 && RecogModels.Count > 0)
                {
                    string path = RecogModels[CurSelectedIndex].ImageFile.Path;

                    //查看合成图片
                    if (File.Exists(path))
                    {
                        Process.Start(path);
                    }
                }
            }
            catch (Exception cEx)
            {
                // Any failure to start the viewer is logged instead of raised.
                LogHelper.LogError(cEx.Message);
            }
        }

        /// <summary>
        /// 合成图片单击事件
        /// </summary>
        /// <param name="parameter"></param>
        private void CombineImageClick(EventCommandParameter parameter)
        {
            try
            {
                // Opens the current MerageImagePath in the shell when the file exists; the path
                // follows the latest recognition or the selected row.
                if (File.Exists(MerageImagePath))
                {
                    Process.Start(MerageImagePath);
                }
            }
            catch (Exception cEx)
            {
                LogHelper.LogError(cEx.Message);
            }
        }

        /// <summary>
        /// 历史按钮
        /// </summary>
        /// <param name="parameter"></param>
        private void History(Object parameter)
        {
            // The history folder is the Visitors subfolder of the visitor view model's current
            // folder. Starting a directory path opens it in the shell, and nothing happens when it
            // does not exist.
            string filePath = ViewModelLocator.GetInstance().VisitorViewModel.FolderParameter.CurrentFolderPath + "\\Visitors\\";
            if (Directory.Exists(filePath))
                Process.Start(filePath);
        }
        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="parameter"></param>
        private void Lookup(Object parameter)
        {
            // Opens the sheet last given to LoadExcelData, if it exists.
            if (File.Exists(ExcelPath))
            {
                Process.Start(ExcelPath);
            }
        }


        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="filePath"></param>
        public void LoadExcelData(string filePath)
        {
            // ExcelPath is kept even when the file is missing. Rename, DeleteOne and Lookup use
            // this path later, and each checks for the file itself.
            ExcelPath = filePath;
            if (!File.Exists(filePath))
            {
                return;
            }            

            HSSFWorkbook workBook = new HSSFWorkbook();
            if (File.Exists(filePath))
            {
                using (FileStream fileStream = File.OpenRead(filePath))
                {
                    workBook = new HSSFWorkbook(fileStream);
                }
            }

            // Only the first sheet is used. Row 0 is treated as a header, so every read starts at
            // row 1.
            var sheet = workBook.GetSheetAt(0);
            if (sheet == null)
            {
                workBook.Close();
                return;
            }

            //去空行
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                // Rows that are present but have no cells are removed from the in-memory sheet
                // only; the file is not rewritten here.
                var cRow = sheet.GetRow(i);
                if (cRow != null && cRow.Cells.Count == 0)
                {
                    sheet.RemoveRow(cRow);
                }
            }

            // The last row number is taken before the worker starts. The worker reads the same
            // sheet object and appends to whatever AllRecogModels already holds, in sheet order.
            int lastRowindex = sheet.LastRowNum;

            Task.Factory.StartNew(() =>
            {
                for (int i = 1; i <= lastRowindex; i++)
                {
                    var cRow = sheet.GetRow(i);
                    if (cRow == null)
                    {
                        continue;
                    }

                    VisitorRecogModel model = new VisitorRecogModel();

                    if (cRow.PhysicalNumberOfCells >= 1)
                    {
                        // Every cell is read as its text, so numeric or date cells are also read.
                        // PhysicalNumberOfCells counts cells that exist, not their position, so a
                        // gap in a row shifts which columns are read.
                        model.Date = cRow.GetCell(0).ToString();
                    }

                    if (cRow.PhysicalNumberOfCells >= 2)
                    {
                        model.Time = cRow.GetCell(1).ToString();
                    }
                    if (cRow.PhysicalNumberOfCells >= 3)
                    {
                        model.Name = cRow.GetCell(2).ToString();
                    }
                    if (cRow.PhysicalNumberOfCells >= 4)
                    {
                        model.Notes = cRow.GetCell(3).ToString();
                    }
                    if (cRow.PhysicalNumberOfCells >= 5)
                    {
                        model.ImageFile = new FileModel() { Path = cRow.GetCell(4).ToString() };
                    }
                    // Each record is queued to the dispatcher so the bound collection changes on
                    // the UI thread. RecogModels is not refreshed here.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        AllRecogModels.Add(model);
                    }));
                }
            }).ContinueWith(r =>
            {
                // Failures are logged, and the workbook is closed either way.
                if (r.IsFaulted)
                {
                    LogHelper.LogError(r.Exception.GetBaseException().Message);
                }
                workBook.Close();
            });
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteOne(Object parameter)
        {
            // Maps the selected page row to its index in AllRecogModels. With no valid selection,
            // nothing is removed.
            int index = FindAllIndexByPath();

            //有效index
            if (index > -1)
            {
                var currIndex = CurSelectedIndex;
                var page = CurruntPage;

                // The row leaves both lists: the page by its page index, the full list by the
                // mapped index.
                RecogModels.RemoveAt(CurSelectedIndex);
                AllRecogModels.RemoveAt(index);

                int lastAllCount = AllRecogModels.Count;
                // Page count at 18 per page, rounded up: 37 records give 3 pages, and 36 give 2.
                TotalPage = Convert.ToInt32(Math.Ceiling((double)lastAllCount / 18.0));

                // While the current page still has rows, it stays open and the old row index is
                // selected again. If that index now points past the end, the last row is
                // selected.
                if (RecogModels.Count > 0)
                {
                    // ShowByIndex refills the page from the full list, so a row from the next page
                    // moves up. Example: with 40 records on page 1, deleting row 5 shows records 0
                    // to 17 of the remaining 39.
                    CurruntPage = page;
                    ShowByIndex(CurruntPage);
                    CurSelectedIndex = Math.Min(currIndex, RecogModels.Count - 1);
                    SelectCtrl.Config(18, AllRecogModels.Count, CurruntPage);
                }
                else if (lastAllCount > 0)
                {
                    // Reached when the page just emptied was the last one. Example: 37 records
                    // with one on page 3 leave 36 after the delete, so page 2 is shown with its 18
                    // rows and row 17 is selected. When no records remain, neither branch runs.
                    CurruntPage = TotalPage;
                    ShowByIndex(CurruntPage);
                    CurSelectedIndex = RecogModels.Count - 1;
                    SelectCtrl.Config(18, AllRecogModels.Count, CurruntPage);
                }

                // Chaining onto excelDeleteTask keeps sheet deletes in click order. index + 1
                // skips the header row, and each continuation runs even when the one before it
                // failed.
                excelDeleteTask = excelDeleteTask.ContinueWith(t =>
                {
                    DeleteOneByExcel(index+1);
                });
            }
        }

        /// <summary>
        /// 异步删除excel某一行，并移动下面的行
        /// </summary>
        /// <param name="index"></param>
        private void DeleteOneByExcel(int index)
        {
            //修改excel
            HSSFWorkbook workBook = new HSSFWorkbook();
            // Rereads the file, removes the given sheet row and moves every row below it up by
            // one. It then rewrites the whole file.
            if (!File.Exists(ExcelPath))
            {
                return;
            }

            using (FileStream fileStream = File.OpenRead(ExcelPath))
            {
                workBook = new HSSFWorkbook(fileStream);

                var sheet = workBook.GetSheetAt(0);
                if (sheet == null)
                {
                    workBook.Close();
                    return;
                }
                // RemoveRow empties the row slot and ShiftRows closes the gap. Example: removing
                // row 3 when LastRowNum is 10 moves rows 4 to 10 up to 3 to 9. The last row has
                // nothing below it, so it is not shifted.
                var preRow = sheet.GetRow(index);
                if (preRow != null)
                    sheet.RemoveRow(preRow);

                if (index < sheet.LastRowNum)
                {
                    sheet.ShiftRows(index + 1, sheet.LastRowNum, -1);
                }
            }

            // Truncates the file and writes the edited workbook. The read stream was closed when
            // the using block ended.
            FileStream saveStream = new FileStream(ExcelPath, FileMode.Create);
            workBook.Write(saveStream);
            saveStream.Close();
            workBook.Close();
        }

        /// <summary>
        /// 根据路径查找单个模型
        /// </summary>
        /// <returns></returns>
        private int FindAllIndexByPath()
        {
            // Finds the selected page row's index in AllRecogModels by image path, not by page
            // arithmetic.
            int outIndex = -1;

            if (AllRecogModels != null && RecogModels != null && CurSelectedIndex >= 0 && CurSelectedIndex < RecogModels.Count)
            {
                for (int i = 0; i < AllRecogModels.Count; i++)
                {
                    // The photo path is the key linking a visible row to its slot in
                    // AllRecogModels. No break follows a match, so when paths repeat the last
                    // match wins. When CurSelectedIndex is not a valid row, -1 is returned.
                    if (AllRecogModels[i].ImageFile.Path == RecogModels[CurSelectedIndex].ImageFile.Path)
                        outIndex = i;
                }
            }

            return outIndex;
        }

        /// <summary>
        /// 开启名字编辑框
        /// </summary>
        /// <param name="parameter"></param>
        private void EditName(Object parameter)
        {
            // Unlocks the name of the selected row and focuses the TextBox passed in, so it
            // expects a valid CurSelectedIndex. The editing flag set here is cleared in Rename's
            // continuation.
            RecogModels[CurSelectedIndex].IsNameReadOnly = false;

            TextBox tx = parameter as TextBox;
            tx.Focus();

            MainViewModelService.IsTabelEditing = true;
        }

        /// <summary>
        /// datagrid选项改变事件
        /// </summary>
        /// <param name="parameter"></param>
        private void DataSelectionChanged(EventCommandParameter parameter)
        {
            // Follows the selection: the combined image switches to the selected row's image, and
            // the grid scrolls to that row.
            DataGrid dg = parameter.Parameter as DataGrid;

            if (RecogModels != null && RecogModels.Count > 0)
            {
                if (CurSelectedIndex > -1 && CurSelectedIndex < RecogModels.Count)
                {
                    MerageImagePath = RecogModels[CurSelectedIndex].ImageFile.Path;
                   
                    dg.ScrollIntoView(RecogModels[CurSelectedIndex]);
                }         
            }

            // Every row but the selected one is set read-only, so a name box opened by EditName
            // closes once another row is chosen.
            for (int i = 0; i < RecogModels.Count; i++)
            {
                if (i != CurSelectedIndex)
                {
                    RecogModels[i].IsNameReadOnly = true;
                }
            }         
        }

        private void Loaded(EventCommandParameter parameter)
        {
            // Runs on every load of the view and takes the selector from the view each time. The
            // delayed first display runs only once.
            VisitorOptionView view = parameter.Parameter as VisitorOptionView;
            if (view == null)
            {
                return;
            }

            SelectCtrl = view.Selector;
            double rowheight = view.DataGrid.RowHeight;

            // Closes the video view's image-setting popup and removes its IsOpen binding, so the
            // bound source no longer drives it.
            view.MainVideoView.ImageSettingPop.IsOpen = false;
            BindingOperations.ClearBinding(view.MainVideoView.ImageSettingPop, Popup.IsOpenProperty);

            if (!IsFirstLoaded)
            {
                IsToolBtnEnable = false;
                IsFirstLoaded = true;

                // The first display waits 800 ms on a worker thread. If AllRecogModels has records
                // by then, the last page is shown on the UI thread. Tool buttons are re-enabled
                // afterwards, whether or not records were found.
                Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(800);

                    if (AllRecogModels.Count > 0)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ShowLastItems();
                        }));
                    }
                }).ContinueWith(r =>
                {
                    IsToolBtnEnable = true;
                });
            }
        }


        #region 工具函数

        /// <summary>
        /// 根据分页展示模型
        /// </summary>
        /// <param name="pageIndex"></param>
        public void ShowByIndex(int pageIndex)
        {
            // pageIndex is 1-based. With more than 18 records, record i lands at page row i -
            // (pageIndex - 1) * 18 and is kept when that is 0 to 17. Example: with 40 records,
            // page 3 keeps records 36 to 39. With 18 or fewer, every record is shown whatever
            // pageIndex is.
            RecogModels.Clear();
            int lastAllCount = AllRecogModels.Count;

            //大于18进行分页
            if (lastAllCount > 18)
            {
                for (int i = 0; i < lastAllCount; i++)
                {
                    int index = i - (pageIndex - 1) * 18;

                    if (index >= 0 && index < 18)
                    {
                        RecogModels.Add(AllRecogModels[i]);
                    }
                }
            }
            else
            {
                foreach (var item in AllRecogModels)
                {
                    RecogModels.Add(item);
                }
            }
        }

        /// <summary>
        /// 展示最后的数据
        /// </summary>
        private void ShowLastItems()
        {
            // Shows the last page and selects its final row. Example: 40 records give TotalPage
            // ceil(40/18) = 3 and a last page of 40 - 36 = 4 rows, records 36 to 39, with row 3
            // selected. The shown callers reach it only with at least one record.
            RecogModels.Clear();

            //最大信息数
            int lastAllCount = AllRecogModels.Count;

            TotalPage = Convert.ToInt32(Math.Ceiling((double)lastAllCount / 18.0));
            CurruntPage = TotalPage;

            //最后一页信息数
            int curPageCount = lastAllCount - (CurruntPage - 1) * 18;

            //展示最后一页信息
            for (int i = AllRecogModels.Count - curPageCount; i < AllRecogModels.Count; i++)
            {
                RecogModels.Add(AllRecogModels[i]);
            }

            // Gives the selector the page size 18, the record count and the last page as its
            // current page.
            SelectCtrl.Config(18, AllRecogModels.Count, TotalPage);
            CurSelectedIndex = RecogModels.Count - 1;     
        }
        #endregion
    }
}
