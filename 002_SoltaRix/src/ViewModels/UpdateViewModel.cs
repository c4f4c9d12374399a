/*
 * Holds the update dialog's bound state: the program name, the offered version, the update step
 * and the two button captions. Every property setter raises a change notification so the view
 * refreshes. The five dialog commands are wired to UpdateService's handlers, and that service, not
 * this class, carries out the update. The button captions come from the current language package.
 */
using SoltaRix.ViewModels.Services.SubWindows;
using LanleVel.MVVM.Framework;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The update dialog: the program and the version offered, and the step the update is at
    /// (4 while downloading, 5 when the package is ready to install). UpdateService does the work.
    /// </summary>
    public class UpdateViewModel : BaseViewModel
    {
        #region attribute

        /// <summary>
        /// Each command takes an EventCommandParameter and forwards it unchanged to the matching
        /// UpdateService handler, so a change in dialog behaviour belongs there.
        /// </summary>
        public ICommand WindowLoadedCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        public ICommand BtnUpdateClickCommand { get; set; }
        public ICommand BtnOKClickCommand { get; set; }
        public ICommand WinClosingCommand { get; set; }

        private string appText;
        /// <summary>
        /// The program updated.
        /// </summary>
        public string AppText
        {
            get { return appText; }
            set { appText = value; RaisePropertyChanged("AppText"); }
        }

        private string versionStr;
        /// <summary>
        /// The version offered.
        /// </summary>
        public string VersionStr
        {
            get { return versionStr; }
            set { versionStr = value; RaisePropertyChanged("VersionStr"); }
        }

        private int stepModel;
        /// <summary>
        /// Where the update is: 4 downloading, 5 ready to install.
        /// </summary>
        public int StepModel
        {
            get { return stepModel; }
            // The string passed must match the property name exactly, or views bound to it are not
            // notified.
            set { stepModel = value; RaisePropertyChanged("StepModel"); }
        }

        private string updateText;
        public string UpdateText
        {
            get { return updateText; }
            set { updateText = value; RaisePropertyChanged("UpdateText"); }
        }

        private string okText;
        public string OkText
        {
            get { return okText; }
            set { okText = value; RaisePropertyChanged("OkText"); }
        }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
            // The name is read once from App.SoftwareModel here, and nothing in this class sets it
            // again.
            AppText = App.SoftwareModel.Soft_Name;
        }

        protected override void InitializedCommand()
        {
            WindowLoadedCommand = new DelegateCommand<EventCommandParameter>(UpdateService.WindowLoaded);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(UpdateService.MouseLeftButtonDown);
            BtnUpdateClickCommand = new DelegateCommand<EventCommandParameter>(UpdateService.BtnUpdateClick);
            BtnOKClickCommand = new DelegateCommand<EventCommandParameter>(UpdateService.BtnOKClick);
            WinClosingCommand = new DelegateCommand<EventCommandParameter>(UpdateService.WinClosing);
        }

        protected override void RegisterLanguageHandle()
        {
            // Both captions are looked up by key in whatever language package is current when this
            // runs, so they only change if this method runs again.
            UpdateText = LanguageHelper.CurrentPackage["Key_UpdateNowText"];
            OkText = LanguageHelper.CurrentPackage["Key_Common_Confirm"];
        }

        #endregion
    }
}
