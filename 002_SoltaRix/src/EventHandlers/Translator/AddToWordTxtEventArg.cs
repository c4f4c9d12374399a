using System;

namespace SoltaRix.EventHandlers.Translator
{
    public class AddToWordTxtEventArg : EventArgs
    {
    }
}
