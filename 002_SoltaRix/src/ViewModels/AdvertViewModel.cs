namespace SoltaRix.ViewModels
{
    public class AdvertViewModel
    {
    }
}
