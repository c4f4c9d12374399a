namespace SoltaRix.ViewModels
{
    public class MainViewModel
    {
    }
}
