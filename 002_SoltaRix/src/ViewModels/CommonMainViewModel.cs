namespace SoltaRix.ViewModels
{
    public class CommonMainViewModel
    {
    }
}
