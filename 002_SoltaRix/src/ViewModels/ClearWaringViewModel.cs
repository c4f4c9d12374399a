namespace SoltaRix.ViewModels
{
    public class ClearWaringViewModel
    {
    }
}
