using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// Shows or hides the full-screen controls.
    /// </summary>
    public class FullScreenUCVitibilityArg : EventArgs
    {
        public bool IsShow { get; set; }
    }
}
