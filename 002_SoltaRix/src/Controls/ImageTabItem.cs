#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#endregion

namespace SoltaRix.Controls {
    /// <summary>
    /// TabItem that carries one picture for its header; it adds no behaviour, so a style must bind
    /// Source.
    /// </summary>
    public class ImageTabItem : TabItem {
        public ImageSource Source {
            get { return (ImageSource) GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof (ImageSource), typeof (ImageTabItem),
                new FrameworkPropertyMetadata(null)
                );
    }
}
