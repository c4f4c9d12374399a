using System;

namespace SoltaRix.EventHandlers.BookEdit
{
    public class TTSSelectedTextChangedArg : EventArgs
    {
    }
}
