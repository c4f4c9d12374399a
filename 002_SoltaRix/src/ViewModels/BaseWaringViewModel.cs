namespace SoltaRix.ViewModels
{
    public class BaseWaringViewModel
    {
    }
}
