namespace SoltaRix.ViewModels
{
    public class PageSelectorViewModel
    {
    }
}
