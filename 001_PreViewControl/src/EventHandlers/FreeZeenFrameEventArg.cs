/*
 * Event payload carrying the integer DevKey and WinKey, plus an IsFreeZeen flag.
 */
using System;

namespace PreViewControl.EventHandlers
{
    public class FreeZeenFrameEventArg : EventArgs
    {
        public int DevKey { get; set; }
        public int WinKey { get; set; }
        public bool IsFreeZeen { get; set; }
    }
}
