using System.Windows;

namespace SoltaRix.Controls
{
    /// <summary>
    /// The page a PageSelector moved to, raised with its GetCurrentPage event.
    /// </summary>
    public class CurrentPageArgs : RoutedEventArgs
    {
        public CurrentPageArgs(RoutedEvent routedEvent, int currentPageNum)
            : base(routedEvent)
        {
            this.currentPageNum = currentPageNum;
        }

        /// <summary>
        /// The page moved to, from 1.
        /// </summary>
        public int currentPageNum { get; private set; }
    }
}
