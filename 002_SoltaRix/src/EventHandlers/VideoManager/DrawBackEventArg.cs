using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class DrawBackEventArg : EventArgs
    {
    }
}
