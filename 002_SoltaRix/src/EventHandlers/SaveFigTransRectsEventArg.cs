using System;

namespace SoltaRix.EventHandlers
{
    public class SaveFigTransRectsEventArg : EventArgs
    {
    }
}
