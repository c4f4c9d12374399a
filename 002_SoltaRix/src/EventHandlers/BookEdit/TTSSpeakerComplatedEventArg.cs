using System;

namespace SoltaRix.EventHandlers.BookEdit
{
    /// <summary>
    /// Speaking finished.
    /// </summary>
    public class TTSSpeakerComplatedEventArg : EventArgs
    {
    }
}
