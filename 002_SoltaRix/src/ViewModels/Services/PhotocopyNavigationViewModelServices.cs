namespace SoltaRix.ViewModels.Services
{
    public class PhotocopyNavigationViewModelServices
    {
    }
}
