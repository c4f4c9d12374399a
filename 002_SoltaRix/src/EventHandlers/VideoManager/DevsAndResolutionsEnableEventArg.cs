using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// Enables or disables changing device and resolution.
    /// </summary>
    public class DevsAndResolutionsEnableEventArg : EventArgs
    {
        public bool IsDisableDevChange { get; set; }

        public bool IsDisableResolutionChange { get; set; }
    }
}
