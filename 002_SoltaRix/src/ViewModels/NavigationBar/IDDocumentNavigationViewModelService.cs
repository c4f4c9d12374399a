using SoltaRix.Enums;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Static handlers of the ID document page; it is a document page, so the document
    /// service does the work.
    /// </summary>
    public class IDDocumentNavigationViewModelService
    {
        /// <summary>
        /// Saves the ID document page's settings under "IDDocument_" keys.
        /// </summary>
        public static void WriteLastSetting()
        {
            DocumentNavigationViewModelService.WriteLastSetting(NavigationEnum.IDDocument);
        }
    }
}
