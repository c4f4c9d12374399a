using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Recording started or stopped.
    /// </summary>
    public class VideoRecordStatusChangedEventArg : EventArgs
    {
        public bool IsBegin { get; set; }

        public string VideoRecordingPath { get; set; }
    }
}
