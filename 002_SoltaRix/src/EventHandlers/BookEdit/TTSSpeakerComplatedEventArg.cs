using System;

namespace SoltaRix.EventHandlers.BookEdit
{
    public class TTSSpeakerComplatedEventArg : EventArgs
    {
    }
}
