/*
 * Builds the view from its XAML and then, for one software name only, replaces the normal, hover
 * and pressed images of its eight image buttons with images looked up in the application resource
 * dictionary. The name is read from App.SoftwareModel once, in the constructor, so a later change
 * of the name does not affect a view that already exists. For any other name the buttons stay as
 * InitializeComponent created them.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Controls;
using SoltaRix.ViewModels.Services.NavigationBar;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// HealperView.xaml 的交互逻辑
    /// </summary>
    public partial class HealperView : UserControl
    {
        public HealperView()
        {
            // Must run first, because it creates GettingBtn and the other named buttons; until
            // then those fields are null and the assignments below would throw.
            InitializeComponent();


            // Contains is an ordinal, case-sensitive substring test, so a difference in letter
            // case fails the match and leaves every button unchanged.
            if (App.SoftwareModel.Soft_Name.Contains("JalviFen"))
            {
              // Each button gets three images, for the normal, hover and pressed states, looked up
              // by key in Application.Current.Resources; the explicit cast throws
              // InvalidCastException if a key holds something other than an ImageSource.
              GettingBtn.Source      = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Getting_started_normal"];
              GettingBtn.HoverSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Getting_started_over"];
              GettingBtn.PressSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Getting_started_pressed"];

              // The same three-state pattern repeats for each remaining button, with keys named
              // base_normal, base_over and base_pressed.
              KnowleageBtn.Source = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Knowledge_base_normal"];
              KnowleageBtn.HoverSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Knowledge_base_over"];
              KnowleageBtn.PressSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Knowledge_base_pressed"];

              ProductBtn.Source = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Product_support_normal"];
              ProductBtn.HoverSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Product_support_over"];
              ProductBtn.PressSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Product_support_pressed"];

              UserBtn.Source = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["User_guide_normal"];
              UserBtn.HoverSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["User_guide_over"];
              UserBtn.PressSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["User_guide_pressed"];

              AskBtn.Source = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Ask_a_question_normal"];
              AskBtn.HoverSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Ask_a_question_over"];
              AskBtn.PressSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Ask_a_question_pressed"];

              RegisterBtn.Source      = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Register_normal"];
              RegisterBtn.HoverSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Register_over"];
              RegisterBtn.PressSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Register_pressed"];

              OnlineBtn.Source = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Online_Store_normal"];
              OnlineBtn.HoverSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Online_Store_over"];
              OnlineBtn.PressSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Online_Store_pressed"];

              // This is the last of the eight buttons; a new button here needs its own three
              // matching resource keys.
              UpdateBtn.Source = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Search_for_updates_normal"];
              UpdateBtn.HoverSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Search_for_updates_over"];
              UpdateBtn.PressSource = (System.Windows.Media.ImageSource)System.Windows.Application.Current.Resources["Search_for_updates_pressed"];

            }
        }

    }
}
