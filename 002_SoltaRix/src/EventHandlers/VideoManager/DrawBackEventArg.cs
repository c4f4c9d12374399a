using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// One drawing step was undone.
    /// </summary>
    public class DrawBackEventArg : EventArgs
    {
    }
}
