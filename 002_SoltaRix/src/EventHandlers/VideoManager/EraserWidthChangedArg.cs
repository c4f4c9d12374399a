using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class EraserWidthChangedArg : EventArgs
    {
    }
}
