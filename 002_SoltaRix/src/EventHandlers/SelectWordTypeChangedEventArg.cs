using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// The word selection type of the translator changed.
    /// </summary>
    public class SelectWordTypeChangedEventArg : EventArgs
    {
        public SelectWordEnum SelectWordType { get; set; }
    }
}
