/*
 * Dialog shown modally for a given number of seconds. When the timer fires, it stops the timer,
 * saves the view model's NotAutoOpenVideoIsEnabled value through WriteLastSetting, and closes the
 * window.
 */
using SoltaRix.ViewModels.SubWindows;
using System;
using System.Windows;
using System.Windows.Threading;


namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// TranslatorAnimatedDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TranslatorAnimatedDialog : Window
    {
        DispatcherTimer dispatcherTimer = new DispatcherTimer();

        public TranslatorAnimatedDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The seconds value goes through the TimeSpan constructor, which normalizes it, so 90
        /// gives one minute thirty seconds.
        /// </summary>
        public void ShowSpecifyTime(int second)
        {
            //设置计时器间隔
            dispatcherTimer.Interval = new TimeSpan(0, 0, second);
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Start();
            // The timer has to be started first because ShowDialog blocks until the window closes.
            ShowDialog();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (dispatcherTimer != null)
            {
                dispatcherTimer.Stop();
            }

            TranslatorAnimatedViewModel vm = (DataContext as TranslatorAnimatedViewModel);

            vm.WriteLastSetting(vm.NotAutoOpenVideoIsEnabled);

            Close();
        }
    }
}
