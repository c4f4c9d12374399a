using SoltaRix.OCR.ViewModels.Services;
using LanleVel.MVVM.Framework;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The OCR window: closing it asks for confirmation while it still holds images
    /// (OCRMainViewModelService.WinClosing), and releasing the mouse ends a busy state.
    /// </summary>
    public class OCRMainViewModel : BaseViewModel
    {
        #region attribute

        /// <summary>
        /// 关闭窗口Command (the parameter is the window)
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// 窗口正在关闭Command
        /// </summary>
        public ICommand WinClosingCommand { get; set; }

        /// <summary>
        /// 鼠标左键弹起Command
        /// </summary>
        public ICommand MouseLeftButtonUpCommand { get; set; }

        private bool isMouseDown;
        /// <summary>
        /// The left button is held on the window (a drag is under way).
        /// </summary>
        public bool IsMouseDown
        {
            get { return isMouseDown; }
            set
            {
                isMouseDown = value;
                RaisePropertyChanged("IsMouseDown");
            }
        }

        /// <summary>
        /// The OCR folder holds images that closing would leave unprocessed.
        /// </summary>
        public bool IsHaveImage
        {
            get
            {
                return ViewModelLocator.GetInstance().OCRFolderViewModel.FileCollection.Count > 0;
            }
        }

        private string closingConfirmText;
        /// <summary>
        /// Confirm button text of the closing question.
        /// </summary>
        public string ClosingConfirmText
        {
            get { return closingConfirmText; }
            set
            {
                closingConfirmText = value;
                RaisePropertyChanged("ClosingConfirmText");
            }
        }

        private string closingConfirmContent;
        /// <summary>
        /// The closing question.
        /// </summary>
        public string ClosingConfirmContent
        {
            get { return closingConfirmContent; }
            set
            {
                closingConfirmContent = value;
                RaisePropertyChanged("ClosingConfirmContent");
            }
        }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            CloseCommand = new DelegateCommand<EventCommandParameter>(OCRMainViewModelService.Close, OCRMainViewModelService.CanExcuteWindowCommand);
            WinClosingCommand = new DelegateCommand<EventCommandParameter>(OCRMainViewModelService.WinClosing);
            MouseLeftButtonUpCommand = new DelegateCommand<EventCommandParameter>(OCRMainViewModelService.MouseLeftButtonFunc);
        }

        protected override void RegisterLanguageHandle()
        {
            ClosingConfirmText = LanguageHelper.CurrentPackage["Key_Common_Confirm"];
            ClosingConfirmContent = LanguageHelper.CurrentPackage["Key_OCRWindow_ClosedTips"];
        }

        #endregion
    }
}
