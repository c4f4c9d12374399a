using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class ReSetDevicesEventArg : EventArgs
    {
    }
}
