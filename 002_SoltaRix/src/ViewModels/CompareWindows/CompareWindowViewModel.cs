namespace SoltaRix.ViewModels.CompareWindows
{
    public class CompareWindowViewModel
    {
    }
}
