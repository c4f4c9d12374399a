using System;

namespace SoltaRix.EventHandlers.ToolBar
{
    public class VideoMagnifierScaleEventArg : EventArgs
    {
    }
}
