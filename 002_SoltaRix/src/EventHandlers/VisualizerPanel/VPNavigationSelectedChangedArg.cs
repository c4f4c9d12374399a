using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class VPNavigationSelectedChangedArg : EventArgs
    {
    }
}
