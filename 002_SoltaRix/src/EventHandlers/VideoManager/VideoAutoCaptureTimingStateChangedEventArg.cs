using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// Automatic timed capture of the device started or stopped.
    /// </summary>
    public class VideoAutoCaptureTimingStateChangedEventArg : EventArgs
    {
        public bool TimingState { get; set; }
    }
}
