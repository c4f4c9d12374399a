using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class WhitePageChangedEventArg : EventArgs
    {
    }
}
