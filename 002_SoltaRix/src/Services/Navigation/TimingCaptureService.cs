using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Shows the progress of a timed capture and captures on its last tick.
    /// </summary>
    public class TimingCaptureService : ITimingCapture
    {
        /// <summary>
        /// Called from the camera SDK thread. Each tick publishes the progress in percent; the
        /// last one (curValue reaching totalValue) resets it and runs the page's capture, unless
        /// the timed run was stopped meanwhile, a capture is still under way or the camera has
        /// no licence.
        /// </summary>
        public void TimingCapture(int curValue, int totalValue, BaseNavigationViewModel navigationVm)
        {
            bool isLastTick = curValue >= totalValue;
            double processValue = isLastTick || totalValue <= 0 ? 0 : (double)curValue / totalValue * 100;
            ApplicationHelper.Invoke(() =>
            {
                EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null, new TempFileProcessValueChangedEventArg()
                {
                    ProcessValue = processValue
                });
            });
            if (!isLastTick)
                return;

            bool canCapture = false;
            // Not the page's capture button test: that one says no while its timed run is on.
            ApplicationHelper.Invoke(() => canCapture = navigationVm.IsTiming && !navigationVm.Capturing && navigationVm.VideoManager.IsLicense);
            if (!canCapture)
            {
                LogHelper.LogInfo(navigationVm.Navigation + " timing tick skipped, capture not enabled");
                return;
            }
            navigationVm.ExcuteAction(navigationVm.Navigation, navigationVm.NavigationParameter, navigationVm.ToolBarParameter);
        }
    }
}
