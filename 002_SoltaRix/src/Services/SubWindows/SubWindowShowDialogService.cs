using System.Windows;
using SoltaRix.Helpers;
using SoltaRix.ViewModels;

namespace SoltaRix.Services.SubWindows
{
    /// <summary>
    /// Shows sub windows modal, laid over the main window like the progress windows.
    /// </summary>
    public class SubWindowShowDialogService : ISubWindowShowDialog
    {
        public bool? ShowDialog(Window window)
        {
            RegionHelper.SetMaskWithWindow(ViewModelLocator.MainViewInstance, window);
            return window.ShowDialog();
        }
    }
}
