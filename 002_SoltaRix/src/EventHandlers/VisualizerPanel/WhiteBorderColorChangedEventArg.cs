using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class WhiteBorderColorChangedEventArg : EventArgs
    {
    }
}
