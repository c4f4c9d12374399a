using System;

namespace SoltaRix.EventHandlers.FolderPanel
{
    /// <summary>
    /// The current time-lapse image changed.
    /// </summary>
    public class SMIndexChangedEventArg : EventArgs
    {
        public int Index { get; set; }

        public int AllCount { get; set; }

        public string CurrentImagePath { get; set; }
    }
}
