using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class UpdateVisitorInfoEventArg : EventArgs
    {
    }
}
