using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// Event sent when an image process has finished; the sender names the process.
    /// </summary>
    public class ReportProcessEventArgs : EventArgs
    {
    }
}
