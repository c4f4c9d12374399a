using System;

namespace SoltaRix.EventHandlers
{
    public class AreaCaptureRoutEventArg : EventArgs
    {
    }
}
