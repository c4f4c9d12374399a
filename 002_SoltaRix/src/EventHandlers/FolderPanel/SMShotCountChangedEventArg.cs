using System;

namespace SoltaRix.EventHandlers.FolderPanel
{
    /// <summary>
    /// The time-lapse shots changed.
    /// </summary>
    public class SMShotCountChangedEventArg : EventArgs
    {
        /// <summary>
        /// 0: an image was taken (ImgPath); 1: the count changed (AllCount, CurrentIndex).
        /// </summary>
        public int Type { get; set; }

        public int AllCount { get; set; }

        public int CurrentIndex { get; set; }

        public string ImgPath { get; set; }
    }
}
