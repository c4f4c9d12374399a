using SoltaRix.Enums;
using SoltaRix.Models;
using SoltaRix.Models.JsonModel;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.NavigationBar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Creates the pages of the navigation bar and picks the options saved in the last settings.
    /// </summary>
    public static class NavigationHelper
    {
        #region Pages

        /// <summary>
        /// The page of the navigation bar for a navigation: the one the ViewModelLocator holds
        /// where it holds one, otherwise a new one; null for a navigation without a page.
        /// </summary>
        public static BaseNavigationViewModel GetNavigationViewByEnum(NavigationEnum navigation)
        {
            ViewModelLocator locator = ViewModelLocator.GetInstance();
            switch (navigation)
            {
                case NavigationEnum.HotKey:
                    return locator.HotKeyNavigationViewModel;
                case NavigationEnum.Photo:
                    return locator.PhotoNavigationViewModel;
                case NavigationEnum.Email:
                    return locator.EmailNavigationViewModel;
                case NavigationEnum.Barcode:
                    return locator.BarcodeNavigationViewModel;
                case NavigationEnum.Book:
                    return locator.BookNavigtionViewModel;
                case NavigationEnum.IDCard:
                    return locator.IdCardNavigationViewModel;
                case NavigationEnum.Visualizer:
                    return locator.VisualizerNavigationViewModel;
                case NavigationEnum.STR:
                    return locator.sTRNavigationViewModel;
                case NavigationEnum.Visitor:
                    return locator.VisitorViewModel;
                case NavigationEnum.Translator:
                    return locator.TranslatorViewModel;
                default:
                    return CreateNavigationByEnum(navigation);
            }
        }

        /// <summary>
        /// A new page for a navigation, so a hot-key preset's settings do not change the page of
        /// the bar; Book is always the ViewModelLocator's page, which its service works on. Null
        /// for a navigation without a page.
        /// </summary>
        public static BaseNavigationViewModel CreateNavigationByEnum(NavigationEnum navigation)
        {
            switch (navigation)
            {
                case NavigationEnum.HotKey:
                    return new HotKeyNavigationViewModel();
                case NavigationEnum.Photo:
                    return new PhotoNavigationViewModel();
                case NavigationEnum.Document:
                    return new DocumentNavigationViewModel();
                case NavigationEnum.Photocopy:
                    return new PhotocopyNavigationViewModel();
                case NavigationEnum.IDDocument:
                    return new IDDocumentNavigationViewModel();
                case NavigationEnum.Email:
                    return new EmailNavigationViewModel();
                case NavigationEnum.Barcode:
                    return new BarcodeNavigationViewModel();
                case NavigationEnum.Book:
                    return ViewModelLocator.GetInstance().BookNavigtionViewModel;
                case NavigationEnum.IDCard:
                    return new IdCardNavigationViewModel();
                case NavigationEnum.Video:
                    return new VideoNavigationViewModel();
                case NavigationEnum.OCR:
                    return new OCRNavigationViewModel();
                case NavigationEnum.Visualizer:
                    return new VisualizerNavigationViewModel();
                case NavigationEnum.STR:
                    return new STRNavigationViewModel();
                case NavigationEnum.Visitor:
                    return new VisitorViewModel();
                case NavigationEnum.Translator:
                    return new TranslatorViewModel();
                case NavigationEnum.ADVERT:
                    return new AdvertViewModel();
                case NavigationEnum.Healper:
                    return new HealperViewModel();
                default:
                    return null;
            }
        }

        /// <summary>
        /// True when the last settings put the navigation in the navigation bar: its
        /// &lt;Navigation&gt;_Type_Key names it and its &lt;Navigation&gt;_IsVisible_Key is 1.
        /// </summary>
        public static bool IsConfigByNavigationEnum(NavigationEnum navigation)
        {
            return LastSettingHelper.ReadValue<NavigationEnum>(navigation + "_Type_Key") == navigation
                && LastSettingHelper.ReadValue<int>(navigation + "_IsVisible_Key") == 1;
        }

        #endregion Pages

        #region Saved options

        /// <summary>
        /// The cropping option saved under key; the first option when none matches.
        /// </summary>
        public static CroppingOptionModel GetCroppingOptionByKey(IEnumerable<CroppingOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.CroppingMode.ToString());
        }

        /// <summary>
        /// The image setting saved under key; the first option when none matches.
        /// </summary>
        public static ImageSettingOptionModel GetImageSettingOptionByKey(IEnumerable<ImageSettingOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.ImageSettingMode.ToString());
        }

        /// <summary>
        /// The output format saved under key; the first option when none matches.
        /// </summary>
        public static OutputFormatOptionModel GetOutputOptionByKey(IEnumerable<OutputFormatOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.OutputFormatMode.ToString());
        }

        /// <summary>
        /// The naming rule saved under key; the first option when none matches.
        /// </summary>
        public static NameFormatOptionModel GetNameFormatOptionByKey(IEnumerable<NameFormatOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.NameFormatMode.ToString());
        }

        /// <summary>
        /// The timing saved under key; the first option when none matches.
        /// </summary>
        public static TimingOptionModel GetTimmingOptionByKey(IEnumerable<TimingOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.TimingMode.ToString());
        }

        /// <summary>
        /// The scan mode saved under key; the first option when none matches.
        /// </summary>
        public static ScanOptionModel GetScanOptionByKey(IEnumerable<ScanOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.ScanMode.ToString());
        }

        /// <summary>
        /// The region saved under key; the first option when none matches.
        /// </summary>
        public static RegionOptionModel GetRegionOptionByKey(IEnumerable<RegionOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.RegionMode.ToString());
        }

        /// <summary>
        /// The card type saved under key; the first option when none matches.
        /// </summary>
        public static IDCardTypeOptionModel GetIDCardTypeOptionByKey(IEnumerable<IDCardTypeOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.IDCardTypeMode.ToString());
        }

        /// <summary>
        /// The visitor collect mode saved under key; the first option when none matches.
        /// </summary>
        public static VisitorCollectOptionModel GetVisitorCollectByKey(IEnumerable<VisitorCollectOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.VisitorCollectType.ToString());
        }

        /// <summary>
        /// The translator dictionary saved under key; the first option when none matches.
        /// </summary>
        public static TranslatorDictionaryOptionModel GetDictionaryOptionModelByKey(IEnumerable<TranslatorDictionaryOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.TranslatorDictionary.ToString());
        }

        /// <summary>
        /// The translator preview saved under key; the first option when none matches.
        /// </summary>
        public static TranslatorPreviewOptionModel GetPreViewOptionModelByKey(IEnumerable<TranslatorPreviewOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.TranslatorPreviewModel.ToString());
        }

        /// <summary>
        /// The word selection saved under key; the first option when none matches.
        /// </summary>
        public static SelectWordOptionModel GetTransSelectWordModelByKey(IEnumerable<SelectWordOptionModel> models, string key)
        {
            return GetByKey(models, key, m => m.SelectWordModel.ToString());
        }

        /// <summary>
        /// The recognition language whose name or key is language (the saved value itself); the
        /// first language when none matches.
        /// </summary>
        public static LanguageOptionModel GetLanguageOptionByKey(IEnumerable<LanguageOptionModel> models, string language)
        {
            if (models == null)
                return null;
            return models.FirstOrDefault(m => string.Equals(m.DisplayName, language, StringComparison.OrdinalIgnoreCase)
                                              || string.Equals(m.LanguageKey, language, StringComparison.OrdinalIgnoreCase))
                   ?? models.FirstOrDefault();
        }

        #endregion Saved options

        #region Private

        /// <summary>
        /// The option whose value text equals the setting saved under key. A key that is no
        /// setting is taken as the value itself.
        /// </summary>
        private static T GetByKey<T>(IEnumerable<T> models, string key, Func<T, string> valueOf) where T : class
        {
            if (models == null)
                return null;
            string value = LastSettingHelper.LastSettings.ContainsKey(key ?? string.Empty) ? LastSettingHelper.ReadValue<string>(key) : key;
            return models.FirstOrDefault(m => m != null && string.Equals(valueOf(m), value, StringComparison.OrdinalIgnoreCase))
                   ?? models.FirstOrDefault();
        }

        #endregion Private
    }
}
