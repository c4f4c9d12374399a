using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.Services;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The hot-key rules that run without WPF. HotKeyNavigationViewModelService itself does not
    /// load under Mono (its HotKeyModel holds WPF images), nor does the page, so its bar and
    /// dialog rules are followed by reading, and its presets are checked as the page reads them.
    /// They run with the start tests, which load other last settings meanwhile.
    /// </summary>
    [Collection(StartCollection.Name)]
    public class HotKeyTests
    {
        [Fact]
        public void A_pressed_combination_matches_its_saved_shortcut_in_any_order_and_with_either_modifier()
        {
            // KeyboardHookHelper_KeyDownEvent joins the held modifiers and the key, trimmed of
            // Left/Right (arrows keep their names), and compares them with the capture shortcut
            // shipped in the last settings.
            string saved = LastSettingHelper.LastSettingsCustomKeyDic["ButtonKey_Capture"]["CustomHot_KeyBoard"];

            Assert.Equal("Ctrl", CustomHotKeyViewModelService.TrimLeftRight("RightCtrl"));
            Assert.Equal("Left", CustomHotKeyViewModelService.TrimLeftRight("Left"));
            Assert.True(CustomHotKeyViewModelService.IsKeyDownEqaulConfig("Alt+C+Ctrl", saved));
            Assert.False(CustomHotKeyViewModelService.IsKeyDownEqaulConfig("Ctrl+C", saved));
        }

        [Fact]
        public void Every_saved_preset_holds_the_settings_its_page_is_built_from()
        {
            // The values HotKeyNavigationViewModelService.InitNavigationValues reads; a missing one
            // stops every preset after it from loading.
            string[] keys = { "Current_AutoRotate", "Current_Crop", "Current_EdgeRestore", "Current_Effect", "Current_Names",
                "Current_Output", "Current_Prefix", "Current_RemoveFinger", "Current_Timming", "Current_Scan", "Current_Language",
                "Current_Barcode", "Current_Region", "Current_IDFormat", "Current_Audio", "Current_Email" };
            string[] order = LastSettingHelper.LastSettings["Key_HotKeyIndexParams"].Split(';');

            Assert.NotEmpty(LastSettingHelper.HotKeyLastsetting);
            foreach (var preset in LastSettingHelper.HotKeyLastsetting)
            {
                Assert.True(File.Exists(preset.Key));
                Assert.True(Enum.IsDefined(typeof(NavigationEnum), preset.Value["Type_Key"]));
                Assert.All(keys, key => Assert.True(preset.Value.ContainsKey(key), preset.Key + " lacks " + key));
                bool.Parse(preset.Value["Current_AutoRotate"]);
                bool.Parse(preset.Value["Current_EdgeRestore"]);
                bool.Parse(preset.Value["Current_RemoveFinger"]);
                // Its shortcut: ExacuteByKeyDown runs ExcuteActionForHotKey with the preset's KeyName.
                Assert.Contains(LastSettingHelper.LastSettingsCustomKeyDic.Values, k => k["CustomHot_Key"] == "Key_HotKey" + preset.Value["Type_Key"]);
            }
            // The bar's saved order names presets by file name, and InitializedModel matches them
            // with Contains.
            Assert.All(order, name => Assert.Contains(LastSettingHelper.HotKeyLastsetting.Keys, key => key.Contains(name)));
        }
    }
}
