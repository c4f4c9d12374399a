/*
 * Adds a single bindable boolean, IsPopExport, to a capture view; it is backed by a dependency
 * property so XAML bindings, triggers and styles can set it.
 */
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace SoltaRix.Views
{
    /// <summary>
    /// MalCaptureView.xaml 的交互逻辑
    /// </summary>
    public partial class MalCaptureView : UserControl
    {
        public MalCaptureView()
        {
            InitializeComponent();
        }

        public bool IsPopExport
        {
            get
            {
                return (bool)GetValue(IsPopExportProperty);
            }
            set
            {
                SetValue(IsPopExportProperty, value);
            }
        }

        /// <summary>
        /// Registered with no metadata, so the default is false and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty IsPopExportProperty =
           DependencyProperty.Register("IsPopExport", typeof(bool), typeof(MalCaptureView));

    }
}
