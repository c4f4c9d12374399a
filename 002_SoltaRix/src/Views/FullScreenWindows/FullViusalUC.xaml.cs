/*
 * Code-behind whose constructor only loads the control's XAML layout through InitializeComponent;
 * no other logic runs here.
 */
using System.Windows.Controls;
using SoltaRix.ViewModels.Services.NavigationBar;

namespace SoltaRix.Views.FullScreenWindows
{
    /// <summary>
    /// FullViusalUC.xaml 的交互逻辑
    /// </summary>
    public partial class FullViusalUC : UserControl
    {
        public FullViusalUC()
        {
            InitializeComponent();
        }

       
    }
}
