using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.ViewModels.SubWindows;
using System;
using System.Windows;
using System.Windows.Threading;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// The book scanning tutorial window. BookNavigtionViewModelService opens it with ShowDialog, or
    /// with ShowSpecifyTime on the first visit of the book page.
    /// </summary>
    public partial class BookAnimatedTutorialDialog : Window
    {
        private readonly DispatcherTimer dispatcherTimer = new DispatcherTimer();

        public BookAnimatedTutorialDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the dialog modally and closes it after the given number of seconds.
        /// </summary>
        public void ShowSpecifyTime(int second)
        {
            dispatcherTimer.Interval = TimeSpan.FromSeconds(second);
            dispatcherTimer.Tick += DispatcherTimer_Tick;
            dispatcherTimer.Start();
            ShowDialog();
        }

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            dispatcherTimer.Stop();
            // The choice shown in the window is saved before the timer closes it.
            if (DataContext is BookAnimatedTutorialViewModel vm)
                BookAnimatedTutorialViewModelService.WriteLastSetting(vm.NotAutoOpenVideoIsEnabled);
            Close();
        }
    }
}
