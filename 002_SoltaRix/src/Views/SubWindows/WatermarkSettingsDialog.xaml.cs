/*
 * Code-behind for the watermark settings dialog; it only loads the layout defined in its XAML.
 */
using System.Windows;
using SoltaRix.Helpers;


namespace SoltaRix.Views.SubWindows
{
	/// <summary>
	/// WatermarkSettingsDialog.xaml 的交互逻辑
	/// </summary>
	public partial class WatermarkSettingsDialog : Window
	{
		public WatermarkSettingsDialog()
		{
			this.InitializeComponent();
		}
	}
}
