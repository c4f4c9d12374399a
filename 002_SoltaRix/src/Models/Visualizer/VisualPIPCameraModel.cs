using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace SoltaRix.Models.Visualizer
{
    /// <summary>
    /// The picture-in-picture camera of the visualizer: the cameras it can show, the one shown,
    /// its frame and where the small window stands.
    /// </summary>
    public class VisualPIPCameraModel : ObservableObject
    {
        private ObservableCollection<DeviceModel> subCameras = new ObservableCollection<DeviceModel>();

        public ObservableCollection<DeviceModel> SubCameras
        {
            get { return subCameras; }
            set
            {
                subCameras = value;
                RaisePropertyChanged("SubCameras");
            }
        }

        private DeviceModel curSubDevice;

        public DeviceModel CurSubDevice
        {
            get { return curSubDevice; }
            set
            {
                curSubDevice = value;
                RaisePropertyChanged("CurSubDevice");
            }
        }

        private ImageSource subCameraFrame;

        public ImageSource SubCameraFrame
        {
            get { return subCameraFrame; }
            set
            {
                subCameraFrame = value;
                RaisePropertyChanged("SubCameraFrame");
            }
        }

        private bool isSubCameraVisible;

        public bool IsSubCameraVisible
        {
            get { return isSubCameraVisible; }
            set
            {
                isSubCameraVisible = value;
                RaisePropertyChanged("IsSubCameraVisible");
            }
        }

        private double subCameraTopX;

        /// <summary>
        /// Left of the small window on the preview.
        /// </summary>
        public double SubCameraTopX
        {
            get { return subCameraTopX; }
            set
            {
                subCameraTopX = value;
                RaisePropertyChanged("SubCameraTopX");
            }
        }

        private double subCameraTopY;

        /// <summary>
        /// Top of the small window on the preview.
        /// </summary>
        public double SubCameraTopY
        {
            get { return subCameraTopY; }
            set
            {
                subCameraTopY = value;
                RaisePropertyChanged("SubCameraTopY");
            }
        }
    }
}
