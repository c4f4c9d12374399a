using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// A mask was opened or closed.
    /// </summary>
    public class MaskStatusChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }

        public MaskEnum MaskType { get; set; }
    }
}
