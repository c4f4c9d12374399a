using System;

namespace SoltaRix.EventHandlers
{
    public class ExitBookCoverModelEventArg : EventArgs
    {
    }
}
