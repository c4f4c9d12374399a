using System.Windows;
using System.Windows.Controls;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers.Export;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// Asks for the authorisation code of the STR template service. OK keeps the code in
    /// STRExportSvc.Instance.AuthCode and closes with true; Cancel closes with false.
    /// </summary>
    public class AddSTRTemplate : Window
    {
        private readonly TextBox codeBox;

        public AddSTRTemplate()
        {
            Title = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"];
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                Owner = Application.Current.MainWindow;
            }

            codeBox = new TextBox { Width = 280, Margin = new Thickness(0, 6, 0, 12), Text = STRExportSvc.Instance.AuthCode };

            Button okButton = new Button { Content = LanguageHelper.CurrentPackage["Key_OK"], IsDefault = true, MinWidth = 80, Margin = new Thickness(0, 0, 8, 0) };
            okButton.Click += OkClick;
            Button cancelButton = new Button { Content = LanguageHelper.CurrentPackage["Key_Cancel"], IsCancel = true, MinWidth = 80 };

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);

            StackPanel root = new StackPanel { Margin = new Thickness(16) };
            root.Children.Add(new TextBlock { Text = LanguageHelper.CurrentPackage["Key_STR_AuthCode"] });
            root.Children.Add(codeBox);
            root.Children.Add(buttons);
            Content = root;
            Loaded += (s, e) => codeBox.Focus();
        }

        /// <summary>
        /// Keeps the typed code; an empty code keeps the dialog open.
        /// </summary>
        private void OkClick(object sender, RoutedEventArgs e)
        {
            string code = codeBox.Text.Trim();
            if (string.IsNullOrEmpty(code))
            {
                codeBox.Focus();
                return;
            }
            STRExportSvc.Instance.AuthCode = code;
            DialogResult = true;
        }
    }
}
