#region

using System.Windows;
using System.Windows.Media;

#endregion

namespace SoltaRix.Controls {
    /// <summary>
    /// ImageRadioBtn.xaml 的交互逻辑
    /// </summary>
    public partial class ImageRadioBtn {
        /// <summary>
        /// The control is a RadioButton declared in XAML; the pictures are only stored here, and
        /// whatever template shows them must bind to these properties by name.
        /// </summary>
        public ImageRadioBtn() {
            InitializeComponent();
        }

        #region properties

        /// <summary>
        /// Picture for the normal state; null by default, so nothing is drawn until it is set.
        /// </summary>
        public ImageSource Source {
            get { return (ImageSource) GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Picture for mouse-over; null unless set, like the others.
        /// </summary>
        public ImageSource HoverSource {
            get { return (ImageSource) GetValue(HoverSourceProperty); }
            set { SetValue(HoverSourceProperty, value); }
        }

        /// <summary>
        /// Picture for the pressed state.
        /// </summary>
        public ImageSource PressSource {
            get { return (ImageSource) GetValue(PressSourceProperty); }
            set { SetValue(PressSourceProperty, value); }
        }

        /// <summary>
        /// Picture for the disabled state; this radio button has it, the plain image button does
        /// not.
        /// </summary>
        public ImageSource DisabledSource {
            get { return (ImageSource) GetValue(DisabledSourceProperty); }
            set { SetValue(DisabledSourceProperty, value); }
        }

        #endregion

        #region DependencyProperty

        /// <summary>
        /// The registered name must match the CLR property name, or bindings and XAML setters miss
        /// the wrapper.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageRadioBtn),
                new FrameworkPropertyMetadata(
                    null));

        public static readonly DependencyProperty HoverSourceProperty =
            DependencyProperty.Register("HoverSource", typeof(ImageSource), typeof(ImageRadioBtn),
                new FrameworkPropertyMetadata(
                    null));

        public static readonly DependencyProperty PressSourceProperty =
            DependencyProperty.Register("PressSource", typeof(ImageSource), typeof(ImageRadioBtn),
                new FrameworkPropertyMetadata(
                    null));

        public static readonly DependencyProperty DisabledSourceProperty =
            DependencyProperty.Register("DisabledSource", typeof(ImageSource), typeof(ImageRadioBtn),
                new FrameworkPropertyMetadata(
                    null));

        #endregion
    }
}
