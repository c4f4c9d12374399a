using System.Windows;
using System.Windows.Controls;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers.Export;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// Asks for the authorisation code of the STR template service. OK keeps the code in
    /// STRExportSvc.Instance.AuthCode and closes with true; closing the window gives false.
    /// </summary>
    public class AddSTRTemplate : Window
    {
        private readonly TextBox codeBox;

        public AddSTRTemplate()
        {
            Title = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"];
            codeBox = new TextBox { Text = STRExportSvc.Instance.AuthCode };
            Button okButton = new Button { Content = LanguageHelper.CurrentPackage["Key_OK"] };
            okButton.Click += OkClick;

            StackPanel root = new StackPanel();
            root.Children.Add(new TextBlock { Text = LanguageHelper.CurrentPackage["Key_STR_AuthCode"] });
            root.Children.Add(codeBox);
            root.Children.Add(okButton);
            Content = root;
        }

        /// <summary>
        /// Keeps the typed code.
        /// </summary>
        private void OkClick(object sender, RoutedEventArgs e)
        {
            STRExportSvc.Instance.AuthCode = codeBox.Text;
            DialogResult = true;
        }
    }
}
