/*
 * Code-behind for the closing dialog window; it only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Helpers;

namespace SoltaRix.Views.SubWindows.CustomMessage
{
	/// <summary>
	/// ClosingDialog.xaml 的交互逻辑
	/// </summary>
	public partial class ClosingDialog : Window
	{
		public ClosingDialog()
		{
			this.InitializeComponent();
		}
	}
}
