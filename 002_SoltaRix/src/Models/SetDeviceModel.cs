/*
 * Holds one device's display and connection details as bindable properties for a settings list.
 * Each setter stores the new value and then raises PropertyChanged with a hard-coded name, so
 * bound views refresh on every assignment, even when the value is unchanged. No setter checks its
 * value, so null strings and any text layout are stored exactly as given.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    /// <summary>
    /// 设备设置模型
    /// </summary>
    public class SetDeviceModel : ObservableObject
    {
        /// <summary>
        /// Defaults to 0 until assigned, and no range is enforced.
        /// </summary>
        private int num;
        /// <summary>
        /// 序号
        /// </summary>
        public int Num
        {
            get { return num; }
            set
            {
                num = value;
                // The string passed here must match the property name exactly, or bound views will
                // not refresh when the property is renamed.
                RaisePropertyChanged("Num");
            }
        }

        private string deviceName;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                deviceName = value;
                // Null and empty names are both accepted and passed straight to bindings.
                RaisePropertyChanged("DeviceName");
            }
        }

        private string deviceModelText;
        /// <summary>
        /// 设备型号
        /// </summary>
        public string DeviceModelText
        {
            get { return deviceModelText; }
            set
            {
                deviceModelText = value;
                RaisePropertyChanged("DeviceModelText");
            }
        }

        private string macAddress;
        /// <summary>
        /// mac地址
        /// </summary>
        public string MacAddress
        {
            get { return macAddress; }
            set
            {
                macAddress = value;
                // The address is kept as free text and is not parsed, so its separators and case
                // are whatever the caller supplied.
                RaisePropertyChanged("MacAddress");
            }
        }

        private string ip;
        /// <summary>
        /// ip地址
        /// </summary>
        public string Ip
        {
            get { return ip; }
            set
            {
                ip = value;
                // The address is stored as a string, not parsed or checked as an IP address.
                RaisePropertyChanged("Ip");
            }
        }

        private bool isConnected;
        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                isConnected = value;
                // Only records the connection state for display; setting it does not connect or
                // disconnect anything.
                RaisePropertyChanged("IsConnected");
            }
        }

        private bool isWifiDevice;
        /// <summary>
        /// 是否是wifi设备
        /// </summary>
        public bool IsWifiDevice
        {
            get { return isWifiDevice; }
            set
            {
                isWifiDevice = value;
                // Set by callers; the class does not derive it from whether the SSID is set.
                RaisePropertyChanged("IsWifiDevice");
            }
        }

        private string deviceId;
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceId
        {
            get { return deviceId; }
            set
            {
                deviceId = value;
                RaisePropertyChanged("DeviceId");
            }
        }

        private string serialNumber;
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                serialNumber = value;
                // The serial number is kept separately from DeviceId, and nothing here ties the
                // two together.
                RaisePropertyChanged("SerialNumber");
            }
        }

        private string maxResolution;
        /// <summary>
        /// 最大分辨率
        /// </summary>
        public string MaxResolution
        {
            get { return maxResolution; }
            set
            {
                maxResolution = value;
                // Kept as display text and never split into width and height, so callers cannot
                // compare resolutions from this value.
                RaisePropertyChanged("MaxResolution");
            }
        }

        private string firmwareVer;
        /// <summary>
        /// 固件版本
        /// </summary>
        public string FirmwareVer
        {
            get { return firmwareVer; }
            set
            {
                firmwareVer = value;
                RaisePropertyChanged("FirmwareVer");
            }
        }

        private string ssid;
        /// <summary>
        /// SSID
        /// </summary>
        public string SSID
        {
            get { return ssid; }
            set
            {
                ssid = value;
                // The raised name is the all-caps "SSID", matching the property as declared, not
                // the camel-case field.
                RaisePropertyChanged("SSID");
            }
        }
    }
}
