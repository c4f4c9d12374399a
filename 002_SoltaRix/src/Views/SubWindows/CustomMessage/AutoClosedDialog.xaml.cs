/*
 * A window that closes itself three seconds after it is created, using a dispatcher timer whose
 * Tick handler calls Close.
 */
using System;
using System.Windows;
using System.Windows.Threading;


namespace SoltaRix.Views.SubWindows.CustomMessage
{
	/// <summary>
	/// Interaction logic for AutoClosedDialog.xaml
	/// </summary>
	public partial class AutoClosedDialog : Window
	{
        DispatcherTimer dispatcher = new DispatcherTimer();

        public AutoClosedDialog()
		{
			this.InitializeComponent();
            // The countdown begins at construction, so any time before the window is shown counts
            // toward the three seconds.
            StartDispatcher();
		}

        private void StartDispatcher()
        {
            //3秒后自动关闭
            dispatcher.Interval = TimeSpan.FromSeconds(3);
            dispatcher.Tick += Dispatcher_Tick;
            dispatcher.Start();
        }

        private void Dispatcher_Tick(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
