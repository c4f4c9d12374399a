using SoltaRix.Enums;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Side-panel view model for ID documents: a document page of its own, with its own settings,
    /// whose shots fill the front and back pages of a merge pair unless another scan is chosen.
    /// </summary>
    public class IDDocumentNavigationViewModel : DocumentNavigationViewModel
    {
        #region property

        /// <summary>
        /// This is the ID document page.
        /// </summary>
        protected override NavigationEnum PageNavigation
        {
            get { return NavigationEnum.IDDocument; }
        }

        #endregion
    }
}
