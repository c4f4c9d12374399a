using SoltaRix.Models;
using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// A newer version was found by the update check.
    /// </summary>
    public class AutoUpdateEventArg : EventArgs
    {
        /// <summary>
        /// What to update; null when there is nothing to update.
        /// </summary>
        public UpdateInfo updateInfo { get; set; }

        /// <summary>
        /// Description of the update.
        /// </summary>
        public string UpdateDesc { get; set; }
    }
}
