using SoltaRix.ViewModels;

namespace SoltaRix.Helpers.StrHelper
{
    /// <summary>
    /// Tells whether book scanning can be started from the device: a book camera or a camera with
    /// a capture key.
    /// </summary>
    public static class BookBottonHelper
    {
        /// <summary>
        /// True when the main device is a book camera or the device has a capture key.
        /// </summary>
        public static bool CheckBookButton()
        {
            var videoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
            return videoManager.MainDeviceScene.IsHaveBookDevice || videoManager.IsHasKeyButton;
        }
    }
}
