using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TempFileScanCaptureEventArg : EventArgs
    {
    }
}
