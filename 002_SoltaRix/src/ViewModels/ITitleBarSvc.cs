namespace SoltaRix.ViewModels
{
    public interface ITitleBarSvc
    {
    }
}
