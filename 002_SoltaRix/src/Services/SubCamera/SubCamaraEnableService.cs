using System.Windows;
using SoltaRix.Enums;

namespace SoltaRix.Services.SubCamera
{
    /// <summary>
    /// The sub camera option is shown by the navigations whose capture adds the sub camera
    /// picture (SubCameraCapture): photo, and the hot keys that capture like it.
    /// </summary>
    public class SubCamaraEnableService : ISubCamaraEnable
    {
        public Visibility GetSubCamaraVisibility(NavigationEnum navigation)
        {
            switch (navigation)
            {
                case NavigationEnum.Photo:
                case NavigationEnum.HotKey:
                    return Visibility.Visible;
                default:
                    return Visibility.Collapsed;
            }
        }
    }
}
