using SoltaRix.Models.SubWindows;
using System;

namespace SoltaRix.EventHandlers.Translator
{
    /// <summary>
    /// Adds a translated word to the new-word book.
    /// </summary>
    public class AddToWordTxtEventArg : EventArgs
    {
        /// <summary>
        /// The source text.
        /// </summary>
        public string SrcContent { get; set; }

        /// <summary>
        /// The translation response.
        /// </summary>
        public TransResp TransModel { get; set; }

        /// <summary>
        /// The raw JSON of the response.
        /// </summary>
        public string JsonContent { get; set; }
    }
}
