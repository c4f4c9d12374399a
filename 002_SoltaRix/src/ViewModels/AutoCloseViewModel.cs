namespace SoltaRix.ViewModels
{
    public class AutoCloseViewModel
    {
    }
}
