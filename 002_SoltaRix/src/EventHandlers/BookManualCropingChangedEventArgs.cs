using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// The book cropping mode changed.
    /// </summary>
    public class BookManualCropingChangedEventArgs : EventArgs
    {
        public CroppingEnum Cropping { get; set; }
    }
}
