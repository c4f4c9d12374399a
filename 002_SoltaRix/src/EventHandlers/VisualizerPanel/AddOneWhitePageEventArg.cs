using System;
using System.Windows.Media;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Asks the whiteboard to add a page with the given background and show the given page.
    /// </summary>
    public class AddOneWhitePageEventArg : EventArgs
    {
        /// <summary>
        /// Background of the new page (a SolidColorBrush or VisualBrush).
        /// </summary>
        public Brush WhiteBackColor { get; set; }

        /// <summary>
        /// Index of the page to show after adding.
        /// </summary>
        public int CurPage { get; set; }
    }
}
