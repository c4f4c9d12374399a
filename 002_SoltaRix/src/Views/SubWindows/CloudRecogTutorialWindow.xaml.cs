/*
 * Tutorial window that builds its XAML controls and exposes a nullable IsNotShowAgain flag that
 * callers can set and read.
 */
using SoltaRix.ViewModels.Services;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// CloudRecogTutorialWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CloudRecogTutorialWindow : Window
    {
        public bool? IsNotShowAgain { get; set; }
        public CloudRecogTutorialWindow()
        {
            InitializeComponent();
        }
    }
}
