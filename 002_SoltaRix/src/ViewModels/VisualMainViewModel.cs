namespace SoltaRix.ViewModels
{
    public class VisualMainViewModel
    {
    }
}
