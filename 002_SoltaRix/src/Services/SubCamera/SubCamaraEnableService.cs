using System.Windows;
using SoltaRix.Enums;

namespace SoltaRix.Services.SubCamera
{
    /// <summary>
    /// The sub camera option is shown by the navigations that use the sub camera when it is
    /// switched on: photo and the document pages add its picture to a capture (SubCameraCapture),
    /// video records it, and the hot keys capture like photo and document.
    /// </summary>
    public class SubCamaraEnableService : ISubCamaraEnable
    {
        public Visibility GetSubCamaraVisibility(NavigationEnum navigation)
        {
            switch (navigation)
            {
                case NavigationEnum.Photo:
                case NavigationEnum.Document:
                case NavigationEnum.IDDocument:
                case NavigationEnum.Photocopy:
                case NavigationEnum.Video:
                case NavigationEnum.HotKey:
                    return Visibility.Visible;
                default:
                    return Visibility.Collapsed;
            }
        }
    }
}
