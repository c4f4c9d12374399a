using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class NavigationCountChangedArg : EventArgs
    {
    }
}
