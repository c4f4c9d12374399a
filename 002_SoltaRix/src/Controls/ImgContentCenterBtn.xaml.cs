#region

using System.Windows;
using System.Windows.Media;

#endregion

namespace SoltaRix.Controls {
    /// <summary>
    /// ImgContentCenterBtn.xaml 的交互逻辑
    /// </summary>
    public partial class ImgContentCenterBtn {
        /// <summary>
        /// Button declared in XAML; the three pictures are only stored here and a template must
        /// read them by name.
        /// </summary>
        public ImgContentCenterBtn() {
            InitializeComponent();
        }

        #region properties

        /// <summary>
        /// Normal-state picture, null by default.
        /// </summary>
        public ImageSource Source {
            get { return (ImageSource) GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Mouse-over picture; there is no disabled picture on this button.
        /// </summary>
        public ImageSource HoverSource {
            get { return (ImageSource) GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }

        public ImageSource PressSource {
            get { return (ImageSource) GetValue(PressSourceProperty); }
            set { SetValue(PressSourceProperty, value); }
        }

        #endregion

        #region DependencyProperty

        /// <summary>
        /// Registered names must equal the property names used by bindings in XAML.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImgContentCenterBtn),
                new FrameworkPropertyMetadata(
                    null));

        public static readonly DependencyProperty HoverSourceProperty =
            DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(ImgContentCenterBtn),
                new FrameworkPropertyMetadata(
                    null));

        public static readonly DependencyProperty PressSourceProperty =
            DependencyProperty.Register("PressSource", typeof(ImageSource), typeof(ImgContentCenterBtn),
                new FrameworkPropertyMetadata(
                    null));

        #endregion
    }
}
