using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class MagnifierEventArg : EventArgs
    {
    }
}
