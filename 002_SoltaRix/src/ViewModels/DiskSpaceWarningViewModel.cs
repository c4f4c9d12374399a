using SoltaRix.ViewModels.Services.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The window shown when the disk of the save folder is full (DiskSpaceWarningDialog): exit or
    /// retry. The answer and the disk state are static, read by the disk check after the window
    /// closes.
    /// </summary>
    public class DiskSpaceWarningViewModel : BaseViewModel
    {
        #region attribute

        /// <summary>
        /// True while the save folder's disk has too little room; captures are refused.
        /// </summary>
        public static bool IsDiskSpaceNotEnough { get; set; }

        /// <summary>
        /// The window was closed with Exit.
        /// </summary>
        public static bool IsExit { get; set; }

        /// <summary>
        /// The window was closed with Retry.
        /// </summary>
        public static bool IsRetry { get; set; }

        public ICommand ConfirmCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand LoadedCommand { get; set; }

        private string warningTitle;
        public string WarningTitle
        {
            get { return warningTitle; }
            set
            {
                warningTitle = value;
                RaisePropertyChanged("WarningTitle");
            }
        }

        private string warningText;
        /// <summary>
        /// The warning with the full drive, set by the disk check.
        /// </summary>
        public string WarningText
        {
            get { return warningText; }
            set
            {
                warningText = value;
                RaisePropertyChanged("WarningText");
            }
        }

        private string confirmText;
        public string ConfirmText
        {
            get { return confirmText; }
            set
            {
                confirmText = value;
                RaisePropertyChanged("ConfirmText");
            }
        }

        private string cancelText;
        public string CancelText
        {
            get { return cancelText; }
            set
            {
                cancelText = value;
                RaisePropertyChanged("CancelText");
            }
        }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            ConfirmCommand = new DelegateCommand<EventCommandParameter>(DiskSpaceWarningViewModelService.Confirm);
            CancelCommand = new DelegateCommand<EventCommandParameter>(DiskSpaceWarningViewModelService.Cancel);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(DiskSpaceWarningViewModelService.Loaded);
        }

        protected override void RegisterLanguageHandle()
        {
            WarningTitle = LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
            ConfirmText = LanguageHelper.CurrentPackage["Key_ExitWindow_ExitButton"];
            CancelText = LanguageHelper.CurrentPackage["Key_DiskSpaceRetry"];
        }

        #endregion
    }
}
