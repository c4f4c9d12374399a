/*
 * A MainDevice that also carries its own observable device list and a key callback. The
 * constructor only forwards the preview type.
 */
using SoltaRix.Models.VideoManager;
using System;
using System.Collections.ObjectModel;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// 设备类-用于依赖注入
    /// </summary>
    public class MainDeviceScene : MainDevice
    {

        private ObservableCollection<DeviceModel> deviceCollection = new ObservableCollection<DeviceModel>();
        /// <summary>
        /// Replacing the collection raises DeviceCollection, so bindings switch to the new list.
        /// </summary>
        public ObservableCollection<DeviceModel> DeviceCollection
        {
            get { return deviceCollection; }
            set { deviceCollection = value; RaisePropertyChanged("DeviceCollection"); }
        }
        /// <summary>
        /// 按键监听
        /// </summary>
        public Action<int> _keyReceptAction = null;
        public MainDeviceScene(int previewType) : base(previewType)
        {
        }
    }
}
