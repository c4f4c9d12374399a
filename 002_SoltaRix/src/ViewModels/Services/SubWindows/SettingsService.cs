using LanleVel.Log;
using SoltaRix.Helpers;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    /// <summary>
    /// Handlers of the settings dialog; they act on the locator's SettingsViewModel.
    /// </summary>
    public static class SettingsService
    {
        /// <summary>
        /// Another set of pages was chosen (the radio button's index: 0 all, 1 hot key only, 2 all
        /// but hot key): it is kept and the navigation bar is built again with it.
        /// </summary>
        public static void MenuChanged(string index)
        {
            int menu;
            if (!int.TryParse(index, out menu))
                return;
            SettingsViewModel settings = ViewModelLocator.GetInstance().SettingsViewModel;
            if (settings.SelectMenuIndex == menu)
                return;
            settings.SelectMenuIndex = menu;
            LastSettingHelper.WriteValue("Key_Setting_Menu", menu);

            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            MainViewModelService.CreateViewModel(mainVm, menu);
            MainViewModelService.InitializedUI(mainVm, true);
            LogHelper.LogInfo("Navigation menu changed to " + menu);
        }

        /// <summary>
        /// Keeps the settings of the dialog: pages, tool tips and compressions (a shortcut is kept
        /// as soon as it is set).
        /// </summary>
        public static void WriteLastSetting()
        {
            SettingsViewModel settings = ViewModelLocator.GetInstance().SettingsViewModel;
            LastSettingHelper.WriteValue("Key_Setting_Menu", settings.SelectMenuIndex);
            LastSettingHelper.WriteValue("Key_NavigationTooltipsEnabled", settings.IsNavigationTooltipsEnabled);
            if (settings.SelectPDFImageCompression != null)
                LastSettingHelper.WriteValue("Key_PDFImageCompression", settings.SelectPDFImageCompression.CompressionType);
            if (settings.SelectPDFSearchCompression != null)
                LastSettingHelper.WriteValue("Key_PDFSearchCompression", settings.SelectPDFSearchCompression.CompressionType);
            if (settings.SelectJPGCompression != null)
                LastSettingHelper.WriteValue("Key_JPGCompression", settings.SelectJPGCompression.CompressionType);
        }
    }
}
