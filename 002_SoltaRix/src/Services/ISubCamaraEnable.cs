using System.Windows;
using SoltaRix.Enums;

namespace SoltaRix.Services
{
    /// <summary>
    /// Tells whether a navigation shows the sub camera option.
    /// </summary>
    public interface ISubCamaraEnable
    {
        Visibility GetSubCamaraVisibility(NavigationEnum navigation);
    }
}
