using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// The book capture leaves cover mode.
    /// </summary>
    public class ExitBookCoverModelEventArg : EventArgs
    {
    }
}
