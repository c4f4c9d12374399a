using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class AutoFigTransResultEventArg : EventArgs
    {
    }
}
