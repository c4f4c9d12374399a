namespace SoltaRix.ViewModels.NavigationBar
{
    public class BarcodeNavigationViewModel
    {
    }
}
