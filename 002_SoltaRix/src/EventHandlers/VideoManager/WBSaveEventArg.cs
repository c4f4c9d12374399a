using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class WBSaveEventArg : EventArgs
    {
    }
}
