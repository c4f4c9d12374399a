using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// Saves the pointed-text translation areas.
    /// </summary>
    public class SaveFigTransRectsEventArg : EventArgs
    {
    }
}
