using System;

namespace SoltaRix.EventHandlers
{
    public class StopMultiRecordEventArgs : EventArgs
    {
    }
}
