using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// Finger removal was switched on or off.
    /// </summary>
    public class RemoveFingerChangedEventArg : EventArgs
    {
        public bool IsRemoveFinger { get; set; }
    }
}
