namespace SoltaRix.ViewModels.NavigationBar
{
    public class OCRNavigationViewModel
    {
    }
}
