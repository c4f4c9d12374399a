using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// Automatic pointed-text translation started or stopped.
    /// </summary>
    public class AutoFigTranslatingStateEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
