using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class DeviceInitSucessEventArg : EventArgs
    {
    }
}
