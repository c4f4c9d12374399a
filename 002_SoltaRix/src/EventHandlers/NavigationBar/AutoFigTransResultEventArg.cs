using SoltaRix.Models.SubWindows;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Result of an automatic pointed-text translation.
    /// </summary>
    public class AutoFigTransResultEventArg : EventArgs
    {
        /// <summary>
        /// The recognised text.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// The translated text.
        /// </summary>
        public string Res { get; set; }

        /// <summary>
        /// The translation response.
        /// </summary>
        public TransResp ResModel { get; set; }
    }
}
