using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class VSetFolderChangedEventArg : EventArgs
    {
    }
}
