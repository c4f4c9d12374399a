using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class AddOneWhitePageEventArg : EventArgs
    {
    }
}
