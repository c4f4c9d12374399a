namespace SoltaRix.ViewModels
{
    public class LoginWindow
    {
    }
}
