using SoltaRix.ViewModels.NavigationBar;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Handles the ticks of a timed capture of a navigation page.
    /// </summary>
    public interface ITimingCapture
    {
        void TimingCapture(int curValue, int totalValue, BaseNavigationViewModel navigationVm);
    }
}
