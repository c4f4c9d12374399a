using System;

namespace SoltaRix.EventHandlers
{
    public class TranslatorFullEventArg : EventArgs
    {
    }
}
