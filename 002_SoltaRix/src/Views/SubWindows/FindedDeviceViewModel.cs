using SoltaRix.ViewModels;
using LanleVel.MVVM.Framework;
using System.Windows;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// The network camera reminder (RemindTipView): either a reminder about the Wi-Fi link
    /// (IsShowRemind) or the note that the camera could not be reached, after which the main
    /// window is brought back (WinShow).
    /// </summary>
    public class FindedDeviceViewModel : ObservableObject
    {
        #region attribute

        private bool isShowRemind = true;
        /// <summary>
        /// The window is a reminder rather than an error.
        /// </summary>
        public bool IsShowRemind
        {
            get { return isShowRemind; }
            set
            {
                isShowRemind = value;
                RaisePropertyChanged("IsShowRemind");
            }
        }

        #endregion

        #region method

        /// <summary>
        /// Shows the main window again and brings it to the front.
        /// </summary>
        public void WinShow()
        {
            Window mainWindow = ViewModelLocator.MainViewInstance;
            if (mainWindow == null)
                return;
            mainWindow.Visibility = Visibility.Visible;
            if (mainWindow.WindowState == WindowState.Minimized)
                mainWindow.WindowState = WindowState.Normal;
            mainWindow.Activate();
        }

        #endregion
    }
}
