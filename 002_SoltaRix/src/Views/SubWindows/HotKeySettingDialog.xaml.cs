/*
 * Settings dialog that plays an animated image from the application folder in its GifUc media
 * control. When the media ends, a handler moves the playback position so the element seeks again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// HotKeySettingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class HotKeySettingDialog : Window
    {
        public HotKeySettingDialog()
        {
            InitializeComponent();
            // The path is built from the application base directory, so the image is found
            // wherever the program is installed; the string is a full path, hence
            // UriKind.Absolute.
            this.GifUc.Source = new Uri(AppDomain.CurrentDomain.BaseDirectory + @"\Images\aiCapture.gif", UriKind.Absolute);
        }

        private void FolderViewList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            var mediaElement = sender as MediaElement;
            // Setting Position makes the element seek; this moves it 1 ms forward from where
            // playback ended.
            mediaElement.Position = mediaElement.Position.Add(TimeSpan.FromMilliseconds(1));
        }

        private void GifUc_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
