/*
 * Code-behind for the update dialog window; it only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Helpers;


namespace SoltaRix.Views.SubWindows
{
	/// <summary>
	/// UpdateDialog.xaml 的交互逻辑
	/// </summary>
	public partial class UpdateDialog : Window
	{
		public UpdateDialog()
		{
			this.InitializeComponent();
		}
	}
}
