using System;

namespace SoltaRix.EventHandlers
{
    public class WindowIsFullScreenEventArg : EventArgs
    {
    }
}
