using SoltaRix.Enums;
using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// A visitor was recognised.
    /// </summary>
    public class UpdateVisitorInfoEventArg : EventArgs
    {
        /// <summary>
        /// Recognised fields by name.
        /// </summary>
        public Dictionary<string, string> Collection { get; set; }

        public IDCardTypeEnum IDCardType { get; set; }

        /// <summary>
        /// The merged image of the visitor.
        /// </summary>
        public string MerageImagePath { get; set; }
    }
}
