using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The camera device was initialised.
    /// </summary>
    public class DeviceInitSucessEventArg : EventArgs
    {
    }
}
