using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// The translator display type changed.
    /// </summary>
    public class TranslatorFullEventArg : EventArgs
    {
        public SoltarixDisplayType DisplayType { get; set; }
    }
}
