using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Reads the hot-key presets: each preset file (LastSettingHelper.HotKeyLastsetting, keyed by
    /// its path) names its page in "Type_Key" and may name its button text key in "Name_Key" and
    /// its place in "Index_Key"; the page settings are the "Current_..." values.
    /// </summary>
    public class HotKeySettingViewModelService
    {
        #region Read presets

        /// <summary>
        /// The button of the preset stored under key (the preset file path).
        /// </summary>
        public static HotKeyModel GetModelByLastSetting(string key)
        {
            Dictionary<string, string> values = LastSettingHelper.HotKeyLastsetting[key];
            NavigationEnum navigation = (NavigationEnum)Enum.Parse(typeof(NavigationEnum), values["Type_Key"], true);

            string value;
            // Without a text key of its own the button takes its page's, as "Key_HotKeyIDCard".
            string keyName = values.TryGetValue("Name_Key", out value) && !string.IsNullOrEmpty(value) ? value : "Key_HotKey" + navigation;
            int keyIndex;
            if (!(values.TryGetValue("Index_Key", out value) && int.TryParse(value, out keyIndex)))
                keyIndex = (int)navigation;
            // Pages with timed capture keep the button pressed; the others capture once.
            bool canSelected = navigation == NavigationEnum.Photo || navigation == NavigationEnum.Document
                || navigation == NavigationEnum.Barcode || navigation == NavigationEnum.Book;

            return new HotKeyModel()
            {
                KeyName = keyName,
                LastSettingKey = key,
                Navigation = navigation,
                KeyIndex = keyIndex,
                CanSelected = canSelected,
                IsEnable = true,
                KeyIsEnabled = false,
                Icon = FindIcon("HotKeyImage" + navigation),
                IconDisable = FindIcon("HotKeyImage" + navigation + "Disable"),
                IconHover = FindIcon("HotKeyImage" + navigation + "Hover")
            };
        }

        private static BitmapImage FindIcon(string resourceKey)
        {
            return Application.Current.TryFindResource(resourceKey) as BitmapImage;
        }

        /// <summary>
        /// Prepares a page that runs as a preset: it is a hot-key page (its captures go to the
        /// hot-key folder) and never the page saved as selected.
        /// </summary>
        public static void InitBase(BaseNavigationViewModel baseVm)
        {
            baseVm.IsHotKey = true;
            baseVm.IsCanWriteLastSetting = false;
            LogHelper.LogInfo("hot-key preset " + baseVm.NavigationParameter.ChildPath + " runs on " + baseVm.Navigation);
        }

        /// <summary>
        /// Whether one more preset button fits the bar, which holds App.SoftwareModel.HotKeyMaxNum.
        /// </summary>
        public static bool CheckMaxItem(int count)
        {
            return count < App.SoftwareModel.HotKeyMaxNum;
        }

        #endregion
    }
}
