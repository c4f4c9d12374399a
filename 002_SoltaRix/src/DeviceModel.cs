/*
 * Holds one camera's description as bindable properties. Each setter stores its field and then
 * raises PropertyChanged with the property's own name, so bound views refresh. The full
 * constructor fills every descriptive field but leaves the two capability flags false. Clone
 * passes all values through that constructor and then copies the flags. Equals and GetHashCode let
 * models be matched in collections, with the hash built from a subset of the fields Equals
 * compares.
 */
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Models.VideoManager;

namespace SoltaRix
{
    /// <summary>
    /// A camera found by the camera SDK: its index there, its names and ids, its network
    /// account and address, and what it can do once opened. Two models are equal when they
    /// describe the same device (same index, name and ids).
    /// </summary>
    public class DeviceModel : ObservableObject
    {
        /// <summary>
        /// Leaves Key at -1 and every string null until the setters or an object initialiser fill
        /// them.
        /// </summary>
        public DeviceModel()
        {
        }

        /// <summary>
        /// Sets the fields directly rather than through the properties, so construction raises no
        /// PropertyChanged. IsFocusAvailability and IsTouchButtonAvailable stay false here.
        /// </summary>
        public DeviceModel(int key, string deviceName, DeviceTypeEnum deviceType, CameraModeEnum cameraMode,
            string vid, string pid, string sn, string cameraModel, string lensModel, string firmwareVersion,
            string userName, string password, string ip, string macAddess, WlanTypeEnum wlanType)
        {
            this.key = key;
            this.deviceName = deviceName;
            this.deviceType = deviceType;
            this.cameraMode = cameraMode;
            this.vID = vid;
            this.pID = pid;
            this.sN = sn;
            this.cameraModel = cameraModel;
            this.lensModel = lensModel;
            this.firmwareVersion = firmwareVersion;
            this.userName = userName;
            this.password = password;
            this.iP = ip;
            this.macAddess = macAddess;
            this.wlanType = wlanType;
        }

        /// <summary>
        /// Starts at -1, so a model from the parameterless constructor stands for no device until
        /// Key is set.
        /// </summary>
        private int key = -1;

        /// <summary>
        /// Index of the device in the camera SDK; -1 for no device.
        /// </summary>
        public int Key
        {
            get { return key; }
            set
            {
                key = value;
                // The string must match the property name exactly, since bindings listen for that
                // name. The same holds for every setter below.
                RaisePropertyChanged("Key");
            }
        }

        private string deviceName;

        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                deviceName = value;
                RaisePropertyChanged("DeviceName");
            }
        }

        private DeviceTypeEnum deviceType;

        public DeviceTypeEnum DeviceType
        {
            get { return deviceType; }
            set
            {
                deviceType = value;
                RaisePropertyChanged("DeviceType");
            }
        }

        private CameraModeEnum cameraMode;

        /// <summary>
        /// Kind of SDK device (camera or microphone).
        /// </summary>
        public CameraModeEnum CameraMode
        {
            get { return cameraMode; }
            set
            {
                cameraMode = value;
                RaisePropertyChanged("CameraMode");
            }
        }

        private string vID;

        public string VID
        {
            get { return vID; }
            set
            {
                vID = value;
                RaisePropertyChanged("VID");
            }
        }

        private string pID;

        public string PID
        {
            get { return pID; }
            set
            {
                pID = value;
                RaisePropertyChanged("PID");
            }
        }

        private string sN;

        public string SN
        {
            get { return sN; }
            set
            {
                sN = value;
                RaisePropertyChanged("SN");
            }
        }

        private string cameraModel;

        public string CameraModel
        {
            get { return cameraModel; }
            set
            {
                cameraModel = value;
                RaisePropertyChanged("CameraModel");
            }
        }

        private string lensModel;

        public string LensModel
        {
            get { return lensModel; }
            set
            {
                lensModel = value;
                RaisePropertyChanged("LensModel");
            }
        }

        private string firmwareVersion;

        public string FirmwareVersion
        {
            get { return firmwareVersion; }
            set
            {
                firmwareVersion = value;
                RaisePropertyChanged("FirmwareVersion");
            }
        }

        private string userName;

        /// <summary>
        /// Account of a network camera.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                RaisePropertyChanged("UserName");
            }
        }

        private string password;

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                RaisePropertyChanged("Password");
            }
        }

        private string iP;

        public string IP
        {
            get { return iP; }
            set
            {
                iP = value;
                RaisePropertyChanged("IP");
            }
        }

        private string macAddess;

        public string MacAddess
        {
            get { return macAddess; }
            set
            {
                macAddess = value;
                RaisePropertyChanged("MacAddess");
            }
        }

        private WlanTypeEnum wlanType;

        public WlanTypeEnum WlanType
        {
            get { return wlanType; }
            set
            {
                wlanType = value;
                RaisePropertyChanged("WlanType");
            }
        }

        private bool isFocusAvailability;

        /// <summary>
        /// Whether the opened device can focus.
        /// </summary>
        public bool IsFocusAvailability
        {
            get { return isFocusAvailability; }
            set
            {
                isFocusAvailability = value;
                RaisePropertyChanged("IsFocusAvailability");
            }
        }

        private bool isTouchButtonAvailable;

        /// <summary>
        /// Whether the opened device has a capture button.
        /// </summary>
        public bool IsTouchButtonAvailable
        {
            get { return isTouchButtonAvailable; }
            set
            {
                isTouchButtonAvailable = value;
                RaisePropertyChanged("IsTouchButtonAvailable");
            }
        }

        /// <summary>
        /// A copy of the model with the same values.
        /// </summary>
        public DeviceModel Clone()
        {
            // The constructor takes only the fifteen descriptive values, so the two capability
            // flags are copied in the initialiser. A new field has to be added in both places, or
            // Clone will drop it.
            return new DeviceModel(Key, DeviceName, DeviceType, CameraMode, VID, PID, SN, CameraModel, LensModel,
                FirmwareVersion, UserName, Password, IP, MacAddess, WlanType)
            {
                IsFocusAvailability = IsFocusAvailability,
                IsTouchButtonAvailable = IsTouchButtonAvailable
            };
        }

        public override bool Equals(object obj)
        {
            // A null argument, or one that is not a DeviceModel, gives false.
            DeviceModel other = obj as DeviceModel;
            if (other == null)
                return false;
            // Compares Key, DeviceName, VID, PID, SN and MacAddess with ordinal string equality,
            // where null equals null. DeviceType, CameraMode, IP, the account, WlanType and the
            // capability flags are ignored, so a model whose IP changed still matches. Example:
            // two models with Key 0 and the same name, VID, PID and SN, but MacAddess null in one
            // and set in the other, are unequal.
            return Key == other.Key && DeviceName == other.DeviceName && VID == other.VID
                && PID == other.PID && SN == other.SN && MacAddess == other.MacAddess;
        }

        public override int GetHashCode()
        {
            // Uses only Key, PID and VID, all of which Equals compares, so equal models always
            // hash alike. Null ids hash as empty strings, so a missing id does not throw. Models
            // differing only in name, SN or MacAddess share a hash and are still told apart by
            // Equals. Changing Key, VID or PID while the model is a dictionary key or in a HashSet
            // changes its hash, so it would no longer be found there.
            return Key.GetHashCode() ^ (PID ?? string.Empty).GetHashCode() ^ (VID ?? string.Empty).GetHashCode();
        }
    }
}
