using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// A scan capture was requested.
    /// </summary>
    public class TempFileScanCaptureEventArg : EventArgs
    {
    }
}
