using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class FolderStateEventArg : EventArgs
    {
    }
}
