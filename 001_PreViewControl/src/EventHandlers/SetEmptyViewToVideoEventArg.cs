/*
 * Event payload carrying only the integer DevKey and WinKey pair.
 */
using System;

namespace PreViewControl.EventHandlers
{
    public class SetEmptyViewToVideoEventArg : EventArgs
    {
        public int DevKey { get; set; }
        public int WinKey { get; set; }
    }
}
