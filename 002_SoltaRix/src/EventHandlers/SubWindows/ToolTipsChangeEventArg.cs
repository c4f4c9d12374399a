using System;

namespace SoltaRix.EventHandlers.SubWindows
{
    public class ToolTipsChangeEventArg : EventArgs
    {
    }
}
