using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// The transparent popups laid over the native camera panes (OverlayPopupStyle).
    /// </summary>
    public static class PopupHelper
    {
        /// <summary>
        /// A popup stays where it opened: it is placed again on target when the window moves or
        /// target changes size. The window's handler is added once, on target's first Loaded.
        /// </summary>
        public static void FollowTarget(Popup popup, FrameworkElement target)
        {
            EventHandler move = (s, e) =>
            {
                popup.HorizontalOffset++;
                popup.HorizontalOffset--;
            };
            target.SizeChanged += (s, e) => move(s, e);
            RoutedEventHandler loaded = null;
            loaded = (s, e) =>
            {
                target.Loaded -= loaded;
                Window.GetWindow(target).LocationChanged += move;
            };
            target.Loaded += loaded;
        }
    }
}
