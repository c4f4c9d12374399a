using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The visualizer capture type changed.
    /// </summary>
    public class CaptureTypeChangedEventArg : EventArgs
    {
        public CaptureType CaptureType { get; set; }
    }
}
