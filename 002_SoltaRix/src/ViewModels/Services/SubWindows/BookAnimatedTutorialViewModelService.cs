using LanleVel.MVVM.Framework;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.SubWindows;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    /// <summary>
    /// Window events of the book-scanning tutorial; the "don't open it by itself" choice is kept in
    /// the last settings as Key_IsShowBookTutorial (0: not shown by itself, 1: shown on each visit).
    /// </summary>
    public static class BookAnimatedTutorialViewModelService
    {
        /// <summary>
        /// Shows the saved choice in the window.
        /// </summary>
        public static void WinLoaded(EventCommandParameter parameter)
        {
            BookAnimatedTutorialViewModel vm = (parameter.Parameter as Window)?.DataContext as BookAnimatedTutorialViewModel;
            if (vm == null) return;
            vm.NotAutoOpenVideoIsEnabled = LastSettingHelper.ReadValue<int>("Key_IsShowBookTutorial") == 0;
        }

        /// <summary>
        /// Saves the choice and closes the window.
        /// </summary>
        public static void WinClosing(EventCommandParameter parameter)
        {
            Window win = parameter.Parameter as Window;
            if (win == null) return;
            BookAnimatedTutorialViewModel vm = win.DataContext as BookAnimatedTutorialViewModel;
            if (vm != null)
                WriteLastSetting(vm.NotAutoOpenVideoIsEnabled);
            win.Close();
        }

        /// <summary>
        /// Saves whether the tutorial opens by itself on later visits of the book page.
        /// </summary>
        public static void WriteLastSetting(bool notAutoOpenVideoIsEnabled)
        {
            LastSettingHelper.WriteValue("Key_IsShowBookTutorial", notAutoOpenVideoIsEnabled ? "0" : "1");
        }

        /// <summary>
        /// Drags the window while the left button is held.
        /// </summary>
        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            Window view = parameter.Parameter as Window;
            if (view == null) return;
            if (Mouse.LeftButton == MouseButtonState.Pressed)
                view.DragMove();
        }
    }
}
