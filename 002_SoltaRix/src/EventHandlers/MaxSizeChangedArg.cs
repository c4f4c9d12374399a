using System;

namespace SoltaRix.EventHandlers
{
    public class MaxSizeChangedArg : EventArgs
    {
    }
}
