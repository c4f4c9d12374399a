using System;

namespace SoltaRix.EventHandlers.SubWindows
{
    public class CloseWindowEventArg : EventArgs
    {
    }
}
