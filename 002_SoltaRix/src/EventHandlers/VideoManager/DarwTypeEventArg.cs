using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class DarwTypeEventArg : EventArgs
    {
    }
}
