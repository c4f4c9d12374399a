using System;

namespace SoltaRix.EventHandlers
{
    public class AutoFigTranslatingStateEventArg : EventArgs
    {
    }
}
