using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels.SubWindows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The start (configuration, language, navigation bar from the last settings), the language
    /// switch and the settings written on closing, through the program's helpers and the shipped
    /// Config and Languages files. The main window, MainViewModel and ViewModelLocator hold WPF
    /// types that Mono lacks, so CreateViewModel itself is not run here.
    /// </summary>
    [Collection(StartCollection.Name)]
    public class StartTests : IDisposable
    {
        private static readonly string ProfileFolder = (string)LastSettingField("userFolder").GetValue(null);

        private readonly string userFolder = Path.Combine(Path.GetTempPath(), "SoltaRix.Tests." + Guid.NewGuid().ToString("N"));

        public StartTests()
        {
            StartAgain(userFolder);
        }

        public void Dispose()
        {
            StartAgain(ProfileFolder);
            if (Directory.Exists(userFolder))
                Directory.Delete(userFolder, true);
        }

        [Fact]
        public void Settings_written_on_closing_are_read_at_the_next_start()
        {
            // A key the code reads as "Name:Default" gives its default until something is saved.
            Assert.True(LastSettingHelper.ReadValue<bool>("lastsetting", "Key_IsCloseAutoWiFiConnection:True"));

            // Closing (MainViewModelService.WriteLastSettings) keeps the values, then unloads them.
            LastSettingHelper.WriteValue("Key_SelectedNavigationKey", NavigationEnum.Book);
            LastSettingHelper.WriteValue("Key_IsCloseAutoWiFiConnection:True", false);
            LastSettingHelper.UnloadLastSetting();
            StartAgain(userFolder);

            Assert.Equal(NavigationEnum.Book, LastSettingHelper.ReadValue<NavigationEnum>("Key_SelectedNavigationKey"));
            Assert.False(LastSettingHelper.ReadValue<bool>("lastsetting", "Key_IsCloseAutoWiFiConnection:True"));
            // A value nobody changed keeps the program's default.
            Assert.Equal("en-us", LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey"));
        }

        [Fact]
        public void Hot_key_presets_start_from_the_defaults_and_a_removed_one_stays_removed()
        {
            // CreateViewModel shows the HotKey page only while a preset exists.
            Dictionary<string, Dictionary<string, string>> presets = LastSettingHelper.HotKeyLastsetting;
            Assert.Equal(new[] { "Barcode", "Document", "Photo" }, presets.Values.Select(p => p["Type_Key"]).OrderBy(t => t));
            Assert.All(presets.Keys, path => Assert.True(File.Exists(path)));

            string removed = presets.Keys.First();
            presets.Remove(removed);
            LastSettingHelper.UnloadLastSetting();
            StartAgain(userFolder);

            Assert.False(File.Exists(removed));
            Assert.Equal(2, LastSettingHelper.HotKeyLastsetting.Count);
        }

        [Fact]
        public void Switching_the_language_gives_the_view_models_the_new_package_texts()
        {
            string languageFolder = LanguageHelper.LanguageFolder;
            string testFolder = Path.Combine(userFolder, "Languages");
            XElement package = XElement.Load(Path.Combine(languageFolder, "en-us.xml"));
            package.Elements("String").Single(s => (string)s.Attribute("Key") == "Key_TTSWarin_Title").Value = "Vorlesen";
            Directory.CreateDirectory(testFolder);
            package.Save(Path.Combine(testFolder, "de-test.xml"));
            LanguageHelper.LoadLanguage("en-us");
            var dialog = new TTSWaringViewModel();
            Assert.Equal("Read aloud", dialog.Title);

            try
            {
                LanguageHelper.LanguageFolder = testFolder;
                LanguageHelper.LoadLanguage("de-test");
                Assert.Equal("Vorlesen", dialog.Title);
            }
            finally
            {
                LanguageHelper.LanguageFolder = languageFolder;
                LanguageHelper.LoadLanguage("en-us");
            }
            Assert.Equal("Read aloud", dialog.Title);
        }

        [Fact]
        public void The_shipped_configuration_and_settings_build_the_full_navigation_bar()
        {
            SoftwareModel config = JsonConvert.DeserializeObject<SoftwareModel>(
                File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "SoftwareConfig.json")));
            // No model groups and no Chinese-only pages: CreateViewModel takes menu 0's list as it is.
            Assert.Equal(0, config.IsShowModelGroup);
            Assert.Equal(0, config.IsOpenIdCardByChinese);
            Assert.Equal(0, LastSettingHelper.ReadValue<int>("Key_Setting_Menu"));

            // Each page of menu 0 (CreateNavigationEnums) passes CreateNavigationByConfigXml's rule
            // and has a title in the package.
            NavigationEnum[] menu0 =
            {
                NavigationEnum.HotKey, NavigationEnum.Photo, NavigationEnum.Document, NavigationEnum.Book,
                NavigationEnum.Barcode, NavigationEnum.IDCard, NavigationEnum.Email, NavigationEnum.Photocopy,
                NavigationEnum.Video, NavigationEnum.IDDocument, NavigationEnum.OCR, NavigationEnum.Visualizer,
                NavigationEnum.STR, NavigationEnum.Visitor, NavigationEnum.Translator
            };
            LanguageHelper.LoadLanguage("en-us");
            foreach (NavigationEnum navigation in menu0)
            {
                Assert.True(NavigationHelper.IsConfigByNavigationEnum(navigation), navigation.ToString());
                Assert.True(LanguageHelper.CurrentPackage.ContainsKey(LastSettingHelper.ReadValue<string>(navigation + "_Name_Key")), navigation.ToString());
            }
            // The bar is ordered by X_Index_Key; the saved page is selected unless it is OCR.
            Assert.Equal(NavigationEnum.HotKey, menu0.OrderBy(n => LastSettingHelper.ReadValue<int>(n + "_Index_Key")).First());
            NavigationEnum selected = LastSettingHelper.ReadValue<NavigationEnum>("Key_SelectedNavigationKey");
            Assert.Contains(selected, menu0);
            Assert.NotEqual(NavigationEnum.OCR, selected);

            // The help page CreateViewModel adds with IsHelpAsVM 1 passes the rule too.
            Assert.True(NavigationHelper.IsConfigByNavigationEnum(NavigationEnum.Healper));
            Assert.True(LanguageHelper.CurrentPackage.ContainsKey(LastSettingHelper.ReadValue<string>("Healper_Name_Key")));

            // A page hidden in the settings, or saved under another type, is left out.
            LastSettingHelper.WriteValue("Photo_IsVisible_Key", 0);
            LastSettingHelper.WriteValue("Video_Type_Key", NavigationEnum.Photo);
            Assert.False(NavigationHelper.IsConfigByNavigationEnum(NavigationEnum.Photo));
            Assert.False(NavigationHelper.IsConfigByNavigationEnum(NavigationEnum.Video));
        }

        /// <summary>
        /// What the next start of the program does: the settings it has loaded are dropped, and the
        /// user's files are read from folder (a temp folder, so no test touches the real profile).
        /// </summary>
        private static void StartAgain(string folder)
        {
            LastSettingField("userFolder").SetValue(null, folder);
            foreach (string cache in new[] { "lastSettings", "hotKeyLastsetting", "lastSettingsCustomKeyDic" })
                LastSettingField(cache).SetValue(null, null);
        }

        private static FieldInfo LastSettingField(string name)
        {
            return typeof(LastSettingHelper).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
        }
    }

    /// <summary>
    /// The language and the last settings are static, shared by every test: these tests run alone.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class StartCollection
    {
        public const string Name = "Start";
    }
}
