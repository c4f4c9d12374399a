/*
 * Settings window that keeps tooltips on three controls in line with the saved navigation-tooltip
 * setting. It also follows later changes published through the event aggregator while the dialog
 * is open.
 */
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;


namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// SettingsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsDialog : Window
    {
        public SettingsDialog()
        {
            InitializeComponent();
            // A new dialog is made for each opening, so a closed one stops following the setting.
            Closed += (s, e) => EventAggregator<ToolTipsChangeEventArg>.Instance.Event -= ToolTipsChanged;
        }

        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;

            // Key_NavigationTooltipsEnabled
            bool tipsEnabled = LastSettingHelper.ReadValue<bool>(
                        "Key_NavigationTooltipsEnabled");
            // The saved value is applied by calling the handler directly with a null sender, so
            // the controls are correct before any change event arrives.
            ToolTipsChanged(null, new ToolTipsChangeEventArg() { IsEnabled = tipsEnabled } );
        }

        /// <summary>
        /// The sender is never read, which is why the loaded handler can pass null.
        /// </summary>
        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            ToolTipService.SetIsEnabled(rbAllMenu, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(rbNavigationMenu, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(rbHotKeyMenu, arg2.IsEnabled);
        }
    }
}
