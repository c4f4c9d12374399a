namespace SoltaRix.ViewModels.CompareWindows
{
    public class CompareWindow
    {
    }
}
