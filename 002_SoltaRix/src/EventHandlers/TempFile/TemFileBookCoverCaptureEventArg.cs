using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TemFileBookCoverCaptureEventArg : EventArgs
    {
    }
}
