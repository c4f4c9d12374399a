using SoltaRix.Enums;
using SoltaRix.ViewModels.NavigationBar;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// Static handlers of the photocopy page; it is a document page, so the document service
    /// does the work.
    /// </summary>
    public class PhotocopyNavigationViewModelServices
    {
        /// <summary>
        /// Saves the photocopy page's settings under "Photocopy_" keys.
        /// </summary>
        public static void WriteLastSetting()
        {
            DocumentNavigationViewModelService.WriteLastSetting(NavigationEnum.Photocopy);
        }
    }
}
