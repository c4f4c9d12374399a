namespace SoltaRix.ViewModels
{
    public class RegistrationViewModelService
    {
    }
}
