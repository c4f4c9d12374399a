using System;

namespace SoltaRix.EventHandlers.BookEdit
{
    /// <summary>
    /// The text being spoken moved on.
    /// </summary>
    public class TTSSelectedTextChangedArg : EventArgs
    {
        /// <summary>
        /// Character position.
        /// </summary>
        public int Start { get; set; }

        /// <summary>
        /// Character count.
        /// </summary>
        public int Len { get; set; }
    }
}
