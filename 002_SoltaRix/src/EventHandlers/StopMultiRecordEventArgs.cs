using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// Stops all recordings.
    /// </summary>
    public class StopMultiRecordEventArgs : EventArgs
    {
    }
}
