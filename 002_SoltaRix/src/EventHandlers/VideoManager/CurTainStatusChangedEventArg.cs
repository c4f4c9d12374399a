using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The curtain was opened or closed.
    /// </summary>
    public class CurTainStatusChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }

        public CurTainType CurTainType { get; set; }
    }
}
