using System;

namespace SoltaRix.EventHandlers
{
    public class RemoveFingerChangedEventArg : EventArgs
    {
    }
}
