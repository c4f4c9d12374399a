using System.Windows;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// Routed event data of an area capture: the selected rectangle.
    /// </summary>
    public class AreaCaptureRoutEventArg : RoutedEventArgs
    {
        /// <summary>
        /// The selected area.
        /// </summary>
        public Int32Rect Rect { get; set; }
    }
}
