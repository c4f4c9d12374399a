using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class DevsAndResolutionsEnableEventArg : EventArgs
    {
    }
}
