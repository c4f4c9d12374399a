using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// The ID card region changed, which changes the supported cards.
    /// </summary>
    public class IDCardNonsupportChangedEventArgs : EventArgs
    {
        public RegionEnum RegionName { get; set; }
    }
}
