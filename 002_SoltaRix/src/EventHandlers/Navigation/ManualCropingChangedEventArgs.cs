using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Navigation
{
    /// <summary>
    /// The cropping mode changed.
    /// </summary>
    public class ManualCropingChangedEventArgs : EventArgs
    {
        public CroppingEnum Cropping { get; set; }
    }
}
