/*
 * Carries a screen split type and an integer-to-integer map as event data for an add-frame event.
 */
using System;
using System.Collections.Generic;

using PreViewControl.SDL2_CS;

namespace PreViewControl.EventHandlers
{
    public class AddFrameEventArg : EventArgs
    {
        public ScreenSplitType SplitType { get; set; }

        public Dictionary<int, int> DevWindows { get; set; }
    }
}
