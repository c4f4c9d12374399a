using SoltaRix.Enums;
using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Navigations were added to or removed from the list.
    /// </summary>
    public class NavigationCountChangedArg : EventArgs
    {
        /// <summary>
        /// 0 adds, 1 removes.
        /// </summary>
        public int Type { get; set; }

        public List<NavigationEnum> NavagationEnums { get; set; }
    }
}
