namespace SoltaRix.ViewModels
{
    public class ProcessWindowViewModel
    {
    }
}
