/*
 * Keeps the folder path label and the open and switch buttons in step with the navigation tooltip
 * setting: on load it subscribes to the shared tooltip event, then applies the saved value once.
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
    /// FolderView.xaml 的交互逻辑
    /// </summary>
    public partial class FolderView : UserControl
    {
        public FolderView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //获取提示状态并订阅其变化
            EventAggregator<ToolTipsChangeEventArg>.Instance.Event += ToolTipsChanged;
            var result = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            // Calls the handler directly with a null sender, so the stored state applies before
            // any event is raised.
            ToolTipsChanged(null, new ToolTipsChangeEventArg() { IsEnabled = result });
        }

        private void ToolTipsChanged(object arg1, ToolTipsChangeEventArg arg2)
        {
            ToolTipService.SetIsEnabled(lbPath, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(btnOpenPath, arg2.IsEnabled);
            ToolTipService.SetIsEnabled(btnSwitchPath, arg2.IsEnabled);
        }
    }
}
