using System;

namespace SoltaRix.EventHandlers.SubWindows
{
    /// <summary>
    /// Tool tips were switched on or off.
    /// </summary>
    public class ToolTipsChangeEventArg : EventArgs
    {
        public bool IsEnabled { get; set; }
    }
}
