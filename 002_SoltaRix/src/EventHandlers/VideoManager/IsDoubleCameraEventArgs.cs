using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// Tells whether the device has two lenses.
    /// </summary>
    public class IsDoubleCameraEventArgs : EventArgs
    {
        public bool IsDoubleCamera { get; set; }
    }
}
