namespace SoltaRix.ViewModels.NavigationBar
{
    public class BookNavigationViewModel
    {
    }
}
