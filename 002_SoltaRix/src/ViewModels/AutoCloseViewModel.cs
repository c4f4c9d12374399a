using SoltaRix.Enums.SubWindows;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The message window that closes by itself (AutoClosedDialog): what it shows is set by
    /// AutoCloseDialogFactory; the "don't show again" box is read after it closes.
    /// </summary>
    public class AutoCloseViewModel : BaseViewModel
    {
        #region attribute

        private AutoCloseEnum autoCloseType;
        /// <summary>
        /// Which parts the window shows.
        /// </summary>
        public AutoCloseEnum AutoCloseType
        {
            get { return autoCloseType; }
            set
            {
                autoCloseType = value;
                RaisePropertyChanged("AutoCloseType");
            }
        }

        private string warnType;
        /// <summary>
        /// Kind of the message.
        /// </summary>
        public string WarnType
        {
            get { return warnType; }
            set
            {
                warnType = value;
                RaisePropertyChanged("WarnType");
            }
        }

        private string warnTitle;
        /// <summary>
        /// Title of the message.
        /// </summary>
        public string WarnTitle
        {
            get { return warnTitle; }
            set
            {
                warnTitle = value;
                RaisePropertyChanged("WarnTitle");
            }
        }

        private string warnInfo;
        /// <summary>
        /// Text of the message.
        /// </summary>
        public string WarnInfo
        {
            get { return warnInfo; }
            set
            {
                warnInfo = value;
                RaisePropertyChanged("WarnInfo");
            }
        }

        private string showAgainText;
        /// <summary>
        /// Caption of the "don't show again" box.
        /// </summary>
        public string ShowAgainText
        {
            get { return showAgainText; }
            set
            {
                showAgainText = value;
                RaisePropertyChanged("ShowAgainText");
            }
        }

        private bool isDotShowAgain;
        /// <summary>
        /// The "don't show again" box is checked.
        /// </summary>
        public bool IsDotShowAgain
        {
            get { return isDotShowAgain; }
            set
            {
                isDotShowAgain = value;
                RaisePropertyChanged("IsDotShowAgain");
            }
        }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // The window closes by itself (its timer); it has no commands.
        }

        protected override void RegisterLanguageHandle()
        {
            ShowAgainText = LanguageHelper.CurrentPackage["Key_Common_NotShowAgain"];
        }

        #endregion
    }
}
