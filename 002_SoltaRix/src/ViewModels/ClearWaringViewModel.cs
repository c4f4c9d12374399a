using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The shared confirmation window: its question (WaringContent) and its confirm button text
    /// (ConfirmClear) are set by whoever opens it.
    /// </summary>
    public class ClearWaringViewModel : BaseWaringViewModel
    {
        #region attribute

        private string waringTitle;
        /// <summary>
        /// Window title.
        /// </summary>
        public string WaringTitle
        {
            get { return waringTitle; }
            set
            {
                waringTitle = value;
                RaisePropertyChanged("WaringTitle");
            }
        }

        private string waringContent;
        /// <summary>
        /// The question asked.
        /// </summary>
        public string WaringContent
        {
            get { return waringContent; }
            set
            {
                waringContent = value;
                RaisePropertyChanged("WaringContent");
            }
        }

        private string confirmClear;
        /// <summary>
        /// Text of the confirm button.
        /// </summary>
        public string ConfirmClear
        {
            get { return confirmClear; }
            set
            {
                confirmClear = value;
                RaisePropertyChanged("ConfirmClear");
            }
        }

        private string cancelText;
        /// <summary>
        /// Text of the cancel button.
        /// </summary>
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

        protected override void RegisterLanguageHandle()
        {
            WaringTitle = LanguageHelper.CurrentPackage["CLEARWARINGKEY"];
            ConfirmClear = LanguageHelper.CurrentPackage["Key_Common_Confirm"];
            CancelText = LanguageHelper.CurrentPackage["Key_Common_Cancel"];
        }

        #endregion
    }
}
