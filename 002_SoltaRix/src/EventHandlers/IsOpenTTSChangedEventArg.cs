using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// Text to speech was switched on or off.
    /// </summary>
    public class IsOpenTTSChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
