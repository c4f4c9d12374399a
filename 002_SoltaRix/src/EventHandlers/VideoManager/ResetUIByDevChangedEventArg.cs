using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class ResetUIByDevChangedEventArg : EventArgs
    {
    }
}
