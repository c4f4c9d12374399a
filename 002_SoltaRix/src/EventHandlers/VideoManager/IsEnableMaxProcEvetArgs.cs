using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class IsEnableMaxProcEvetArgs : EventArgs
    {
    }
}
