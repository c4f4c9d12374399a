using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class YNModelChangedEventArg : EventArgs
    {
    }
}
