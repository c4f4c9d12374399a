using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Interaction logic for CommonRadioButton.xaml
    /// </summary>
    public partial class CommonRadioButton : RadioButton
    {
        /// <summary>
        /// InitializeComponent applies the paired XAML markup; skipping it leaves the control
        /// unstyled.
        /// </summary>
        public CommonRadioButton()
        {
            InitializeComponent();
        }
    }
}
