using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The split-screen layout changed.
    /// </summary>
    public class SplitStyleChangedEventArg : EventArgs
    {
        public VisualPreviewEnum Style { get; set; }
    }
}
