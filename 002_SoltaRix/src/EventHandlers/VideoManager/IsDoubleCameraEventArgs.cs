using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class IsDoubleCameraEventArgs : EventArgs
    {
    }
}
