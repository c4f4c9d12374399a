using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The About dialog: the program's name, version and copyright, and the current camera's
    /// name, model, firmware, serial number and largest resolution (UpdateDeviceInfo).
    /// </summary>
    public class AboutViewModel : BaseViewModel
    {
        #region attribute

        /// <summary>
        /// Closes the dialog (the parameter is the window).
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// Stays null when App.SoftwareModel.AboutIcon is empty, so the dialog then has no logo
        /// image to show.
        /// </summary>
        private BitmapImage logoImage;
        public BitmapImage LogoImage
        {
            get { return logoImage; }
            set { logoImage = value; RaisePropertyChanged("LogoImage"); }
        }

        private string softWareName;
        public string SoftWareName
        {
            get { return softWareName; }
            set { softWareName = value; RaisePropertyChanged("SoftWareName"); }
        }

        private string softWareVersion;
        public string SoftWareVersion
        {
            get { return softWareVersion; }
            set { softWareVersion = value; RaisePropertyChanged("SoftWareVersion"); }
        }

        private string copyrightTxt;
        public string CopyrightTxt
        {
            get { return copyrightTxt; }
            set { copyrightTxt = value; RaisePropertyChanged("CopyrightTxt"); }
        }

        /// <summary>
        /// Starts Collapsed, so the serial number stays hidden until InitializedAttribute reads
        /// IsShowSN.
        /// </summary>
        private Visibility snVisible = Visibility.Collapsed;
        /// <summary>
        /// The serial number is shown only where the configuration says so.
        /// </summary>
        public Visibility SNVisible
        {
            get { return snVisible; }
            set { snVisible = value; RaisePropertyChanged("SNVisible"); }
        }

        private string deviceName;
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; RaisePropertyChanged("DeviceName"); }
        }

        private string cameraModel;
        public string CameraModel
        {
            get { return cameraModel; }
            set { cameraModel = value; RaisePropertyChanged("CameraModel"); }
        }

        private string firmwareVersion;
        public string FirmwareVersion
        {
            get { return firmwareVersion; }
            set { firmwareVersion = value; RaisePropertyChanged("FirmwareVersion"); }
        }

        private string serialNumber;
        public string SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; RaisePropertyChanged("SerialNumber"); }
        }

        private string maxResolution;
        public string MaxResolution
        {
            get { return maxResolution; }
            set { maxResolution = value; RaisePropertyChanged("MaxResolution"); }
        }

        private string deviceNameText;
        public string DeviceNameText
        {
            get { return deviceNameText; }
            set { deviceNameText = value; RaisePropertyChanged("DeviceNameText"); }
        }

        private string cameraModelText;
        public string CameraModelText
        {
            get { return cameraModelText; }
            set { cameraModelText = value; RaisePropertyChanged("CameraModelText"); }
        }

        private string firmwareVersionText;
        public string FirmwareVersionText
        {
            get { return firmwareVersionText; }
            set { firmwareVersionText = value; RaisePropertyChanged("FirmwareVersionText"); }
        }

        private string serialNumberText;
        public string SerialNumberText
        {
            get { return serialNumberText; }
            set { serialNumberText = value; RaisePropertyChanged("SerialNumberText"); }
        }

        private string maxResolutionText;
        public string MaxResolutionText
        {
            get { return maxResolutionText; }
            set { maxResolutionText = value; RaisePropertyChanged("MaxResolutionText"); }
        }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
            // AboutIcon is a path inside the program's resources, as the settings page uses it.
            if (!string.IsNullOrEmpty(App.SoftwareModel.AboutIcon))
                LogoImage = new BitmapImage(new Uri(string.Format("pack://application:,,,{0}", App.SoftwareModel.AboutIcon), UriKind.RelativeOrAbsolute));
            SoftWareVersion = App.SoftwareModel.VersionLabelText;
            CopyrightTxt = App.SoftwareModel.SoftwareRightText ?? string.Empty;
            // Only the value 1 shows the serial number; 0, 2 or any other value keeps it
            // Collapsed.
            SNVisible = App.SoftwareModel.IsShowSN == 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void InitializedCommand()
        {
            // The null-conditional call means a parameter that is not a Window, or is null, closes
            // nothing and throws nothing.
            CloseCommand = new DelegateCommand<object>(obj => (obj as Window)?.Close());
        }

        /// <summary>
        /// Each caption is read again from the current language package, so calling this after a
        /// package change refreshes all of them. SoftWareName is set here because its fallback text
        /// comes from that package.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            Title = LanguageHelper.CurrentPackage["Key_HeaderBar_About"];
            // An empty or null Soft_Name falls back to the translated "Key_VisualCamText".
            SoftWareName = string.IsNullOrEmpty(App.SoftwareModel.Soft_Name) ? LanguageHelper.CurrentPackage["Key_VisualCamText"] : App.SoftwareModel.Soft_Name;
            DeviceNameText = LanguageHelper.CurrentPackage["Key_About_DeviceNameTitle"];
            CameraModelText = LanguageHelper.CurrentPackage["Key_About_CameraModelTitle"];
            FirmwareVersionText = LanguageHelper.CurrentPackage["Key_About_FirmwareVerTitle"];
            SerialNumberText = LanguageHelper.CurrentPackage["Key_About_SerialNumberTitle"];
            MaxResolutionText = LanguageHelper.CurrentPackage["Key_About_MaxResolutionTitle"];
        }

        /// <summary>
        /// Reads the current camera's details; with no camera they are empty.
        /// </summary>
        public void UpdateDeviceInfo()
        {
            // The scene is looked up again on each call, so a camera switched since the last call
            // is picked up.
            MainDeviceScene scene = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene;
            if (scene.CurrentDevice == null)
            {
                // The chained assignment clears all five fields, and each setter raises its own
                // change notification, so no value from an earlier camera is left showing.
                DeviceName = CameraModel = FirmwareVersion = SerialNumber = MaxResolution = string.Empty;
                return;
            }
            DeviceName = scene.CurrentDevice.DeviceName;
            CameraModel = scene.CurrentDevice.CameraModel;
            FirmwareVersion = scene.CurrentDevice.FirmwareVersion;
            SerialNumber = scene.CurrentDevice.SN;
            // The resolutions are listed largest first.
            ResolutionModel largest = scene.ResolutionCollection == null ? null : scene.ResolutionCollection.FirstOrDefault();
            // A null or empty resolution list leaves MaxResolution empty instead of throwing.
            MaxResolution = largest == null ? string.Empty : largest.Description;
        }

        #endregion
    }
}
