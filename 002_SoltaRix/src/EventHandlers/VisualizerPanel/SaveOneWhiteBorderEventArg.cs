using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class SaveOneWhiteBorderEventArg : EventArgs
    {
    }
}
