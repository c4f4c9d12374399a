using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class VideoShowChangedArg : EventArgs
    {
    }
}
