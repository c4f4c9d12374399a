namespace SoltaRix.ViewModels
{
    public class StopMotionViewModel
    {
    }
}
