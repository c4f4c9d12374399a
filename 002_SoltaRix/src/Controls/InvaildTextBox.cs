using System;
using System.Text.RegularExpressions;
using LanleVel.Log;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoltaRix.Controls {
    public class InvaildTextBox : TextBox {
        public InvaildTextBox() {
            TextChanged += InvaildTextBox_TextChanged;
        }

        /// <summary>
        /// Runs on every edit: red border marks invalid input, black marks valid input.
        /// </summary>
        private void InvaildTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                if (IsEmail) {
                    // This red is overwritten below, since an empty string fails the pattern and
                    // also ends red.
                    if (string.IsNullOrEmpty(Text)) BorderBrush = Brushes.Red;

                    var regEx = new Regex(@"^[\w-.]+@([\w-]+\.)+[a-zA-Z]{2,}$");
                    var match = regEx.Match(Text);
                    if (match.Success) BorderBrush = Brushes.Black;
                    else BorderBrush = Brushes.Red;
                }
                else {
                    if (!string.IsNullOrEmpty(Text)) BorderBrush = Brushes.Black;
                    else BorderBrush = Brushes.Red;
                }
            }
            catch (Exception ex) {
                // Any exception is only logged, leaving the border as it was.
                LogHelper.LogInfo(ex.Message);
            }
        }

        public bool IsEmail {
            get { return (bool) GetValue(IsEmailProperty); }
            set { SetValue(IsEmailProperty, value); }
        }

        /// <summary>
        /// No metadata given, so it defaults to false and the plain non-empty check applies.
        /// </summary>
        public static readonly DependencyProperty IsEmailProperty =
            DependencyProperty.Register("IsEmail", typeof (bool), typeof (InvaildTextBox));
    }
}
