using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Base of the confirmation windows: Confirm and Cancel close the window, and the answer is
    /// left in ConfirmClick for the code that opened the window modally.
    /// </summary>
    public abstract class BaseWaringViewModel : BaseViewModel
    {
        #region attribute

        /// <summary>
        /// True when the last confirmation window was closed with Confirm.
        /// </summary>
        public static bool ConfirmClick { get; set; }

        /// <summary>
        /// 确认Command (the parameter is the window)
        /// </summary>
        public ICommand ConfirmCommand { get; set; }

        /// <summary>
        /// 取消Command (the parameter is the window)
        /// </summary>
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// 窗口加载Command: a window closed any other way counts as cancelled.
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        #endregion

        #region method

        protected override void InitializedCommand()
        {
            ConfirmCommand = new DelegateCommand<object>(Confirm);
            CancelCommand = new DelegateCommand<object>(Cancel);
            LoadedCommand = new DelegateCommand<object>(obj => ConfirmClick = false);
        }

        private static void Confirm(object obj)
        {
            ConfirmClick = true;
            (obj as Window)?.Close();
        }

        private static void Cancel(object obj)
        {
            ConfirmClick = false;
            (obj as Window)?.Close();
        }

        #endregion
    }
}
