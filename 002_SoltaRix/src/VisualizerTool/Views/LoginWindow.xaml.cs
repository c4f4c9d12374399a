using System.Windows;

namespace SoltaRix.VisualizerTool.Views
{
    /// <summary>
    /// Asks for the user name and password of a network camera. DeviceListOps shows it modally
    /// with a LoginViewModel and keeps the credentials when it closes with true.
    /// </summary>
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
        }
    }
}
