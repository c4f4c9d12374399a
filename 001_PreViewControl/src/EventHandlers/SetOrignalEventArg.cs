/*
 * Event payload carrying the integer DevKey and WinKey, plus an IsOrignal flag.
 */
using System;

namespace PreViewControl.EventHandlers
{
    public class SetOrignalEventArg : EventArgs
    {
        public int DevKey { get; set; }
        public int WinKey { get; set; }
        public bool IsOrignal { get; set; }
    }
}
