/*
 * Turns tooltips on the two cover check boxes and the four action buttons on or off from the
 * navigation tooltip setting. It reads the stored value on load and then follows changes through
 * the shared event aggregator.
 */
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace SoltaRix.Views
{
    /// <summary>
    /// TempFileView.xaml 的交互逻辑
    /// </summary>
    public partial class TempFileView : UserControl
    {
        public TempFileView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //获取提示状态并订阅其变化
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            // The stored value is pushed through the same handler that live changes use, so the
            // first state and later ones apply the same way.
            var result = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            ToolTipsChanged(null, new ToolTipsChangeEventArg() { IsEnabled = result });
        }

        /// <summary>
        /// The handler takes one flag and applies it to all six controls, whether it comes from the
        /// load call or from a published event.
        /// </summary>
        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            ToolTipService.SetIsEnabled(FrontCheckBox, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(BackCoverCheckBox, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(btnAll, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(btnCapture, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(btnClear, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(btnNone, arg2.IsEnabled);
        }


    }
}
