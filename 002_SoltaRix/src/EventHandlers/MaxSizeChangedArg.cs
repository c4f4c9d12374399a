using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// The main window was maximised or restored.
    /// </summary>
    public class MaxSizeChangedArg : EventArgs
    {
    }
}
