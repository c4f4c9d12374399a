using System;

namespace SoltaRix.EventHandlers.Navigation
{
    public class ManualCropingChangedEventArgs : EventArgs
    {
    }
}
