namespace SoltaRix.ViewModels
{
    public class LoginViewModel
    {
    }
}
