using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The UI is reset after the devices changed.
    /// </summary>
    public class ResetUIByDevChangedEventArg : EventArgs
    {
        public bool IsShowDevice { get; set; }
    }
}
