using LanleVel.MVVM.Framework;
using System;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The advanced Wi-Fi settings of a network camera: the camera's own settings page at its
    /// address (http://&lt;ip&gt;), shown in the dialog.
    /// </summary>
    public class SetDeviceSSIDViewModel : BaseViewModel
    {
        #region attribute

        /// <summary>
        /// Closes the dialog (the parameter is the window).
        /// </summary>
        public ICommand CloseCommand { get; set; }

        private Uri deviceUrl;
        /// <summary>
        /// The camera's settings page.
        /// </summary>
        public Uri DeviceUrl
        {
            get { return deviceUrl; }
            set
            {
                deviceUrl = value;
                RaisePropertyChanged("DeviceUrl");
            }
        }

        #endregion

        #region method

        /// <summary>
        /// The settings of the camera at deviceUrl.
        /// </summary>
        public SetDeviceSSIDViewModel(string deviceUrl)
        {
            DeviceUrl = new Uri(deviceUrl, UriKind.Absolute);
        }

        protected override void InitializedAttribute()
        {
            // The address comes with the constructor, which runs after this.
        }

        protected override void InitializedCommand()
        {
            CloseCommand = new DelegateCommand<object>(obj => (obj as Window)?.Close());
        }

        protected override void RegisterLanguageHandle()
        {
            Title = LanguageHelper.CurrentPackage["Key_CameraSettingText"];
        }

        #endregion
    }
}
