using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class WBPanelStateChangedEventArg : EventArgs
    {
    }
}
