namespace SoltaRix.ViewModels
{
    public class ProcessWindow
    {
    }
}
