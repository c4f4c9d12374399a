using System;

namespace SoltaRix.EventHandlers
{
    public class FullScreenUCVitibilityArg : EventArgs
    {
    }
}
