namespace SoltaRix.Models
{
    /// <summary>
    /// The software configuration (App.SoftwareModel): names, images, server addresses, the
    /// switches of optional features and the option lists of each page. Read from
    /// Config\SoftwareConfig.json at start.
    /// </summary>
    public class SoftwareModel
    {
        /// <summary>
        /// Image of the about page (a pack path inside the program, such as /Images/Logo.png).
        /// </summary>
        public string AboutIcon { get; set; }

        /// <summary>
        /// Server the device and licence are reported to; empty sends nothing. The query is appended directly.
        /// </summary>
        public string BindingLincenseCodeUrl { get; set; }

        /// <summary>
        /// Application key of the business-card recognition server.
        /// </summary>
        public string CCINTAPPKey { get; set; }

        /// <summary>
        /// Application secret of the business-card recognition server.
        /// </summary>
        public string CCINTAPPSecret { get; set; }

        /// <summary>
        /// Business-card recognition server; empty turns cloud recognition off.
        /// </summary>
        public string CCINTBusinessCardUrl { get; set; }

        /// <summary>
        /// Collect options of the visitor page: VisitorCollectEnum names, comma-separated.
        /// </summary>
        public string CollectOptionForVisitor { get; set; }

        /// <summary>
        /// Cropping options of the visitor page: CroppingEnum names, comma-separated.
        /// </summary>
        public string CroppingCllectionForVisitor { get; set; }

        /// <summary>
        /// Cropping options of the barcode page: CroppingEnum names, comma-separated.
        /// </summary>
        public string CroppingCollectionForBarcode { get; set; }

        /// <summary>
        /// Cropping options of the book page: CroppingEnum names, comma-separated.
        /// </summary>
        public string CroppingCollectionForBook { get; set; }

        /// <summary>
        /// Cropping options of the ID card page: CroppingEnum names, comma-separated.
        /// </summary>
        public string CroppingCollectionForIdCard { get; set; }

        /// <summary>
        /// Cropping options of the photo page: CroppingEnum names, comma-separated.
        /// </summary>
        public string CroppingCollectionForPhoto { get; set; }

        /// <summary>
        /// Cropping options of the STR page: CroppingEnum names, comma-separated.
        /// </summary>
        public string CroppingCollectionForSTR { get; set; }

        /// <summary>
        /// Light level the camera's lamp is set to when it opens.
        /// </summary>
        public int DeviceNormalLight { get; set; }

        /// <summary>
        /// Face detection options of the visitor page: FaceDectEnum names, comma-separated.
        /// </summary>
        public string FaceCroppingCollection { get; set; }

        /// <summary>
        /// Privacy policy link shown by the cloud recognition tutorial; empty hides it.
        /// </summary>
        public string GarveTiaPrivacyPolicyLink { get; set; }

        /// <summary>
        /// Advert server; empty shows no advert.
        /// </summary>
        public string GetAdvertUrl { get; set; }

        /// <summary>
        /// Image of the header bar (a pack path); empty uses Soft_Icon.
        /// </summary>
        public string HeaderImage { get; set; }

        /// <summary>
        /// Help: a URL, "ShowWindow", or empty.
        /// </summary>
        public string HelpPath { get; set; }

        /// <summary>
        /// Most hot-key presets a user can add.
        /// </summary>
        public int HotKeyMaxNum { get; set; }

        /// <summary>
        /// Image setting options of the barcode page: ImageSettingEnum names, comma-separated.
        /// </summary>
        public string ImageSettingCollectionForBarcode { get; set; }

        /// <summary>
        /// Image setting options of the book page: ImageSettingEnum names, comma-separated.
        /// </summary>
        public string ImageSettingCollectionForBook { get; set; }

        /// <summary>
        /// Image setting options of the ID card page: ImageSettingEnum names, comma-separated.
        /// </summary>
        public string ImageSettingCollectionForIdCard { get; set; }

        /// <summary>
        /// Image setting options of the photo page: ImageSettingEnum names, comma-separated.
        /// </summary>
        public string ImageSettingCollectionForPhoto { get; set; }

        /// <summary>
        /// Image setting options of the STR page: ImageSettingEnum names, comma-separated.
        /// </summary>
        public string ImageSettingCollectionForSTR { get; set; }

        /// <summary>
        /// Image setting options of the visitor page: ImageSettingEnum names, comma-separated.
        /// </summary>
        public string ImageSettingCollectionForVisitor { get; set; }

        /// <summary>
        /// Image setting options of the visualizer page: ImageSettingEnum names, comma-separated.
        /// </summary>
        public string ImageSettingCollectionForVisualizer { get; set; }

        /// <summary>
        /// 1: every device offers speech output; 0: only devices with light control.
        /// </summary>
        public int IsAllDeiveceOpenTTS { get; set; }

        /// <summary>
        /// 1: converting files to PDF, text, Word or Excel goes through OCR; 0: through the PDF creating tool.
        /// </summary>
        public int IsConvertOCR { get; set; }

        /// <summary>
        /// 0: the aerial view is offered.
        /// </summary>
        public int IsDisableAerial { get; set; }

        /// <summary>
        /// 1: Excel column titles come from the language package.
        /// </summary>
        public int IsExcelTitleLanguage { get; set; }

        /// <summary>
        /// 1: help is a navigation page instead of a header button.
        /// </summary>
        public int IsHelpAsVM { get; set; }

        /// <summary>
        /// 1: the language menu is hidden.
        /// </summary>
        public int IsHideLanguageSet { get; set; }

        /// <summary>
        /// 1: the visualizer's switch tool is hidden.
        /// </summary>
        public int IsHideSwitchTool { get; set; }

        /// <summary>
        /// 1: automatic desktop detection is offered.
        /// </summary>
        public int IsOpenAutomaticDestop { get; set; }

        /// <summary>
        /// 1: the ID card, STR and visitor pages appear only in zh-cn.
        /// </summary>
        public int IsOpenIdCardByChinese { get; set; }

        /// <summary>
        /// 1: magic writing is offered in the visualizer.
        /// </summary>
        public int IsOpenMagicWritring { get; set; }

        /// <summary>
        /// 1: two-hand scaling is offered in the visualizer.
        /// </summary>
        public int IsOpenTwoHandScale { get; set; }

        /// <summary>
        /// 1: the background update check runs.
        /// </summary>
        public int IsOpenUpdate { get; set; }

        /// <summary>
        /// 1: the sub camera is turned 90 degrees for A4.
        /// </summary>
        public int IsRotateAngleForA4 { get; set; }

        /// <summary>
        /// 1: the A3/A4 switch is in the tab; 0: on the toolbar.
        /// </summary>
        public int IsShowA3InTab { get; set; }

        /// <summary>
        /// 1: navigations are shown in model groups.
        /// </summary>
        public int IsShowModelGroup { get; set; }

        /// <summary>
        /// 1: the status bar shows the output format selector.
        /// </summary>
        public int IsShowOutPutFormate { get; set; }

        /// <summary>
        /// 1: the visualizer shows the re-scan button.
        /// </summary>
        public int IsShowReScan { get; set; }

        /// <summary>
        /// 1: the about page shows the serial number.
        /// </summary>
        public int IsShowSN { get; set; }

        /// <summary>
        /// 1: the status bar shows the video settings.
        /// </summary>
        public int IsShowVideoControl { get; set; }

        /// <summary>
        /// 1: the STR page shows text recognition.
        /// </summary>
        public int IsSTRShowTextRecog { get; set; }

        /// <summary>
        /// 1: the program runs with the sub camera alone.
        /// </summary>
        public int IsUseOnlySubCamera { get; set; }

        /// <summary>
        /// Value handed to the export as its OCR type.
        /// </summary>
        public int IsUseSingleOCR { get; set; }

        /// <summary>
        /// 1: desktop detection is offered in the visualizer.
        /// </summary>
        public int IsVisibleDesktopDetect { get; set; }

        /// <summary>
        /// 1: stop motion is offered in the visualizer.
        /// </summary>
        public int IsVisibleStopMotion { get; set; }

        /// <summary>
        /// 1: the visitor page shows text recognition.
        /// </summary>
        public int IsVisitorShowTextRecog { get; set; }

        /// <summary>
        /// Page the install window's "learn more" link opens; empty opens nothing.
        /// </summary>
        public string KnowMoreUrl { get; set; }

        /// <summary>
        /// Language key of the name-format caption.
        /// </summary>
        public string NamedByText { get; set; }

        /// <summary>
        /// Name format options of the ID card page: NameFormatEnum names, comma-separated.
        /// </summary>
        public string NameFormatCollectionForIdCard { get; set; }

        /// <summary>
        /// Size of the restored window in tenths of the screen.
        /// </summary>
        public int NormalScale { get; set; }

        /// <summary>
        /// Output format options of the barcode page: OutputFormatEnum names, comma-separated.
        /// </summary>
        public string OutputFormatCollectionForBarcode { get; set; }

        /// <summary>
        /// Output format options of the book page: OutputFormatEnum names, comma-separated.
        /// </summary>
        public string OutputFormatCollectionForBook { get; set; }

        /// <summary>
        /// Output format options of the ID card page: OutputFormatEnum names, comma-separated.
        /// </summary>
        public string OutputFormatCollectionForIdCard { get; set; }

        /// <summary>
        /// Output format options of the photo page: OutputFormatEnum names, comma-separated.
        /// </summary>
        public string OutputFormatCollectionForPhoto { get; set; }

        /// <summary>
        /// Output format options of the STR page: OutputFormatEnum names, comma-separated.
        /// </summary>
        public string OutputFormatCollectionForTicket { get; set; }

        /// <summary>
        /// Image output format options of the visualizer: OutputFormatEnum names, comma-separated.
        /// </summary>
        public string OutputFormatCollectionForVisualizer { get; set; }

        /// <summary>
        /// Video output format options of the visualizer: OutputFormatEnum names, comma-separated.
        /// </summary>
        public string OutputFormatCollectionForVisualizerVideo { get; set; }

        /// <summary>
        /// Region options of the ID card and STR pages: RegionEnum names, comma-separated.
        /// </summary>
        public string RegionOptionCollectionForIdCard { get; set; }

        /// <summary>
        /// Resolutions offered for recording, such as 1920*1080,1280*720.
        /// </summary>
        public string ResolutionsForVideo { get; set; }

        /// <summary>
        /// Scan options of the barcode page: BarcodeScanEnum names, comma-separated.
        /// </summary>
        public string ScanOptionForBarcode { get; set; }

        /// <summary>
        /// Scan options of the STR page: ScanEnum names, comma-separated.
        /// </summary>
        public string ScanOptionForSTR { get; set; }

        /// <summary>
        /// Height of the SDL drawing surface.
        /// </summary>
        public double SDLHeight { get; set; }

        /// <summary>
        /// Width of the SDL drawing surface.
        /// </summary>
        public double SDLWidth { get; set; }

        /// <summary>
        /// Word selection options of the translator: SelectWordEnum names, comma-separated.
        /// </summary>
        public string SelectWordTypeList { get; set; }

        /// <summary>
        /// Icon of the program (a pack path).
        /// </summary>
        public string Soft_Icon { get; set; }

        /// <summary>
        /// Name of the program.
        /// </summary>
        public string Soft_Name { get; set; }

        /// <summary>
        /// Language key of the program title.
        /// </summary>
        public string SoftTitle { get; set; }

        /// <summary>
        /// Copyright text of the about page; empty shows none.
        /// </summary>
        public string SoftwareRightText { get; set; }

        /// <summary>
        /// STR template server; empty fetches no template.
        /// </summary>
        public string STRGetTemplateUrl { get; set; }

        /// <summary>
        /// STR upload server; empty uploads nothing.
        /// </summary>
        public string STRUploadUrl { get; set; }

        /// <summary>
        /// Second logo of the about page (a pack path); empty hides it.
        /// </summary>
        public string SubLogoIcon2 { get; set; }

        /// <summary>
        /// Timing options of the barcode page: TimingEnum names, comma-separated.
        /// </summary>
        public string TimingOptionCollectionForBarcode { get; set; }

        /// <summary>
        /// Timing options of the book page: TimingEnum names, comma-separated.
        /// </summary>
        public string TimingOptionCollectionForBook { get; set; }

        /// <summary>
        /// Timing options of the photo page: TimingEnum names, comma-separated.
        /// </summary>
        public string TimingOptionCollectionForPhoto { get; set; }

        /// <summary>
        /// Seconds between timed visitor captures.
        /// </summary>
        public int TimingTickBySecond { get; set; }

        /// <summary>
        /// Dictionaries of the translator: TranslatorDictionaryEnum names, comma-separated.
        /// </summary>
        public string TranslatorDictionaryList { get; set; }

        /// <summary>
        /// Preview types of the translator: TranslatorPreviewEnum names, comma-separated.
        /// </summary>
        public string TranslatorPreviewTypeList { get; set; }

        /// <summary>
        /// Camera id sent to the picture-book server.
        /// </summary>
        public string TuringCameraId { get; set; }

        /// <summary>
        /// API key of the picture-book server (at least 32 characters when used).
        /// </summary>
        public string TuringOSApiKey { get; set; }

        /// <summary>
        /// Current book of the picture-book server; 0 when none.
        /// </summary>
        public int TuringPicBookId { get; set; }

        /// <summary>
        /// Secret of the picture-book server.
        /// </summary>
        public string TuringPicSecret { get; set; }

        /// <summary>
        /// Token of the picture-book server; each answer replaces it.
        /// </summary>
        public string TuringPicToken { get; set; }

        /// <summary>
        /// Picture-book server; empty sends nothing.
        /// </summary>
        public string TuringUrl { get; set; }

        /// <summary>
        /// Version shown on the about page.
        /// </summary>
        public string VersionLabelText { get; set; }

        /// <summary>
        /// Server visitor files are uploaded to; empty uploads nothing.
        /// </summary>
        public string VisitorUploadFileUrl { get; set; }

        /// <summary>
        /// Language key of the text before the title.
        /// </summary>
        public string WinBarTitleBefore { get; set; }
    }
}
