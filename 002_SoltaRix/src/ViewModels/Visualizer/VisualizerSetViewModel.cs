/*
 * Backs the visualizer settings dialog with bindable labels, option lists and current choices for
 * photo, video and SM output, compression, naming, image mode, microphone, language, save folder
 * and connected devices. InitializedAttribute fills the lists and picks selections from saved
 * settings (LastSettingHelper) and from the VisualizerParameter of the shared
 * VisualizerNavigationViewModel. Most command handlers copy one bound value back into that
 * VisualizerParameter, which is the state this dialog shares with navigation. Loaded refreshes
 * device details, folder, aerial visibility and recording UI on every view load. Two static
 * members keep the language choice across instances of this class.
 */
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Record;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.SubWindows;
using SoltaRix.Models.VideoManager;
using SoltaRix.Models.Visualizer;
using SoltaRix.Services;
using SoltaRix.Services.HeaderBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.Visualizer;
using LanleVel.Log;
using SoltaRix.ViewModels.NavigationBar;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace SoltaRix.ViewModels.Visualizer
{
    /// <summary>
    /// visualizer Set viewModel.
    /// </summary>
    public class VisualizerSetViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound visibility of the handwriting option; InitializedAttribute sets it to Visible and
        /// no other member of this class changes it.
        /// </summary>
        private Visibility showHandWritingVisibility;

        /// <summary>
        /// Bound visibility of the capture-mode section; InitializedAttribute sets it to Collapsed
        /// and nothing else here assigns it.
        /// </summary>
        private Visibility showCaptureModeVisibility;

        /// <summary>
        /// Gets or sets show HandWriting Visibility.
        /// </summary>
        public Visibility ShowHandWritingVisibility
        {
            get { return showHandWritingVisibility; }
            // Like almost every setter in this class, this stores the value and raises
            // PropertyChanged on every assignment, even an unchanged one; IsLanguageEnabled is the
            // one setter that compares first.
            set
            {
                showHandWritingVisibility = value;
                this.RaisePropertyChanged("ShowHandWritingVisibility");
            }
        }

        /// <summary>
        /// Gets or sets show Capture Mode Visibility.
        /// </summary>
        public Visibility ShowCaptureModeVisibility
        {
            get { return showCaptureModeVisibility; }
            set
            {
                showCaptureModeVisibility = value;
                this.RaisePropertyChanged("ShowCaptureModeVisibility");
            }
        }

        #region Data Binding

        /// <summary>
        /// Visibility of the advanced device settings entry; LoadDeviceInfo makes it Visible only
        /// when devices exist and App.DevieStateEnum is AP or STA, and Collapsed in every other
        /// case.
        /// </summary>
        private Visibility advanceSettingVisible;

        /// <summary>
        /// Gets or sets Advect Visibility.
        /// </summary>
        public Visibility AdvanceSettingVisible
        {
            get { return advanceSettingVisible; }
            set
            {
                advanceSettingVisible = value;
                this.RaisePropertyChanged("AdvanceSettingVisible");
            }
        }

        /// <summary>
        /// Index into Devices picked in the view; AdvanceSetting reads Devices[DeviceIndex], so the
        /// value must lie between 0 and Devices.Count - 1 whenever that command runs.
        /// </summary>
        private int deviceIndex;

        /// <summary>
        /// Gets or sets device index.
        /// </summary>
        public int DeviceIndex
        {
            get { return this.deviceIndex; }
            set
            {
                this.deviceIndex = value;
                this.RaisePropertyChanged("DeviceIndex");
            }
        }

        /// <summary>
        /// Gets or sets audio device collection.
        /// </summary>
        private ObservableCollection<AudioDeviceModel> audioDeviceCollection = new ObservableCollection<AudioDeviceModel>();

        /// <summary>
        /// Gets or sets audio device collection.
        /// </summary>
        public ObservableCollection<AudioDeviceModel> AudioDeviceCollection
        {
            // InitAudios fills this list with one entry per name in
            // VRecordHelper.g_vectorAudioMDeviceList; OpenMicroForRecordChecked treats an empty
            // list as audio still initializing.
            get { return this.audioDeviceCollection; }
            set
            {
                this.audioDeviceCollection = value;
                this.RaisePropertyChanged("AudioDeviceCollection");
            }
        }

        /// <summary>
        /// Gets or sets current audio device.
        /// </summary>
        private AudioDeviceModel currentAudioDevice = new AudioDeviceModel();

        /// <summary>
        /// Gets or sets current audio device.
        /// </summary>
        public AudioDeviceModel CurrentAudioDevice
        {
            // Starts as a fresh AudioDeviceModel, not null; InitAudios replaces it with the first
            // listed device once any names are known, and AudioChanged forwards it to the
            // VideoManagerViewModel.
            get { return this.currentAudioDevice; }
            set
            {
                this.currentAudioDevice = value;
                this.RaisePropertyChanged("CurrentAudioDevice");
            }
        }

        /// <summary>
        /// Video output options built by InitailizedOutputFormat from
        /// App.SoftwareModel.OutputFormatCollectionForVisualizerVideo; the SM output choice
        /// (CurSMOutPutFormat) is picked from this same list.
        /// </summary>
        private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModelsForVideo = new ObservableCollection<OutputFormatOptionModel>();

        /// <summary>
        /// Gets or sets outPut format model collection.
        /// </summary>
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModelsForVideo
        {
            get { return this.outputFormatOptionModelsForVideo; }
            set
            {
                this.outputFormatOptionModelsForVideo = value;
                this.RaisePropertyChanged("OutputFormatOptionModelsForVideo");
            }
        }

        /// <summary>
        /// Selected video output, first resolved from the saved key Visualizer_OutputVideo; Default
        /// resets it to the MP4 entry, which FirstOrDefault returns as null if the list holds no
        /// MP4 item.
        /// </summary>
        private OutputFormatOptionModel curVideoOutPutFormat;

        /// <summary>
        /// Gets or sets current outPut format model.
        /// </summary>
        public OutputFormatOptionModel CurVideoOutPutFormat
        {
            get { return this.curVideoOutPutFormat; }
            set
            {
                this.curVideoOutPutFormat = value;
                this.RaisePropertyChanged("CurVideoOutPutFormat");
            }
        }

        /// <summary>
        /// One SetDeviceModel per entry of DeviceListOps.Instance.DeviceList, cleared and rebuilt
        /// by LoadDeviceInfo on each load; each entry's Num is its position in that list.
        /// </summary>
        private ObservableCollection<SetDeviceModel> devices = new ObservableCollection<SetDeviceModel>();

        /// <summary>
        /// Gets or sets devices.
        /// </summary>
        public ObservableCollection<SetDeviceModel> Devices
        {
            get { return this.devices; }
            set
            {
                this.devices = value;
                this.RaisePropertyChanged("Devices");
            }
        }

        /// <summary>
        /// Detail record for the about section, created anew by LoadDeviceInfo from the device
        /// whose Key is 0, or from the first device when none has that key; it is not an element of
        /// Devices.
        /// </summary>
        private SetDeviceModel curRunDevice;

        /// <summary>
        /// Gets or sets current device.
        /// </summary>
        public SetDeviceModel CurRunDevice
        {
            get { return this.curRunDevice; }
            set
            {
                this.curRunDevice = value;
                this.RaisePropertyChanged("CurRunDevice");
            }
        }

        /// <summary>
        /// Recording compression, matched by CompressionType against the saved value of
        /// Visualizer_CompressionVideo; it is null when the saved value matches none of the three
        /// options.
        /// </summary>
        private CompressionOptionModel curRecordCompresstionModel;

        /// <summary>
        /// Gets or sets current Record Compresstion Model.
        /// </summary>
        public CompressionOptionModel CurRecordCompresstionModel
        {
            get { return this.curRecordCompresstionModel; }
            set
            {
                this.curRecordCompresstionModel = value;
                this.RaisePropertyChanged("CurRecordCompresstionModel");
            }
        }

        /// <summary>
        /// Position of the active language in LanguageCollection. SwitchLanguage reads the item at
        /// this index; LoadLanguage and Default set it with IndexOf, which returns -1 when the item
        /// is absent.
        /// </summary>
        private int languageIndex;

        /// <summary>
        /// Gets or sets language index.
        /// </summary>
        public int LanguageIndex
        {
            get { return this.languageIndex; }
            set
            {
                this.languageIndex = value;
                this.RaisePropertyChanged("LanguageIndex"); 
            }
        }

        /// <summary>
        /// Keeps its default false until the dispatcher part of LoadLanguage has filled
        /// LanguageCollection and LanguageIndex, then becomes true.
        /// </summary>
        private bool isLanguageEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether is language enabled.
        /// </summary>
        public bool IsLanguageEnabled
        {
            get
            {
                return this.isLanguageEnabled;
            }

            set
            {
                // Returns early on an unchanged value, so a repeated assignment raises no
                // PropertyChanged.
                if (this.isLanguageEnabled == value)
                {
                    return;
                }

                this.isLanguageEnabled = value;
                this.RaisePropertyChanged("IsLanguageEnabled");
            }
        }

        /// <summary>
        /// Replaced as a whole by LoadLanguage with the list from ILanguageFilter; SwitchLanguage
        /// clears IsChecked on items with other keys and sets it on the first item with the chosen
        /// key.
        /// </summary>
        private ObservableCollection<LanguageItemModel> languageCollection = new ObservableCollection<LanguageItemModel>();

        /// <summary>
        /// Gets or sets languageCollection.
        /// </summary>
        public ObservableCollection<LanguageItemModel> LanguageCollection
        {
            get { return this.languageCollection; }
            set
            {
                this.languageCollection = value; 
                this.RaisePropertyChanged("LanguageCollection");
            }
        }

        #region	SetDialog
        /// <summary>
        /// Save folder shown in the dialog; LoadFolderPath copies it from the navigation view
        /// model's FolderParameter, and BroswerFolder writes a newly chosen path to this property
        /// and, when a main view model exists, to that parameter.
        /// </summary>
        private string folderPath;

        /// <summary>
        /// Gets or sets FolderPath.
        /// </summary>
        public string FolderPath
        {
            get { return this.folderPath; }
            set
            {
                this.folderPath = value;
                this.RaisePropertyChanged("FolderPath");
            }
        }

        private string autoWiFiText;

        /// <summary>
        /// Gets or sets AutoWiFiText.
        /// </summary>
        public string AutoWiFiText
        {
            get { return this.autoWiFiText; }
            set
            {
                this.autoWiFiText = value;
                this.RaisePropertyChanged("AutoWiFiText");
            }
        }

        /// <summary>
        /// Bound state of the auto Wi-Fi switch. The saved key Key_IsCloseAutoWiFiConnection:True
        /// stores the opposite (closed) meaning, so InitializedAttribute negates the saved bool,
        /// and the open and close actions write false and true respectively.
        /// </summary>
        private bool isOpenAutoWiFi;

        /// <summary>
        /// Gets or sets IsOpenAutoWiFi.
        /// </summary>
        public bool IsOpenAutoWiFi
        {
            get { return this.isOpenAutoWiFi; }
            set
            {
                this.isOpenAutoWiFi = value;
                this.RaisePropertyChanged("IsOpenAutoWiFi");
            }
        }

        /// <summary>
        /// Starts Visible, InitializedAttribute assigns Visible again, and no other member of this
        /// class changes it.
        /// </summary>
        private Visibility isShowAutoWiFiVisibility = Visibility.Visible;

        /// <summary>
        /// Gets or sets IsShowAutoWiFiVisibility.
        /// </summary>
        public Visibility IsShowAutoWiFiVisibility
        {
            get { return this.isShowAutoWiFiVisibility; }
            set
            {
                this.isShowAutoWiFiVisibility = value;
                this.RaisePropertyChanged("IsShowAutoWiFiVisibility");
            }
        }

        /// <summary>
        /// Backing field of LogoImage, loaded once in InitializedAttribute from a pack URI built on
        /// App.SoftwareModel.AboutIcon.
        /// </summary>
        private BitmapImage logImage;

        public BitmapImage LogoImage
        {
            get { return this.logImage; }
            set
            {
                this.logImage = value;
                this.RaisePropertyChanged("LogoImage");
            }
        }

        /// <summary>
        /// Assigned only when App.SoftwareModel.SubLogoIcon2 is non-empty; otherwise it stays null
        /// and SubLogoVisible is false.
        /// </summary>
        private BitmapImage subLogoImage;

        public BitmapImage SubLogoImage
        {
            get { return this.subLogoImage; }
            set
            {
                this.subLogoImage = value;
                this.RaisePropertyChanged("SubLogoImage");
            }
        }

        private bool subLogoVisible;

        public bool SubLogoVisible
        {
            get { return this.subLogoVisible; }
            set
            {
                this.subLogoVisible = value;
                this.RaisePropertyChanged("SubLogoVisible");
            }
        }

        /// <summary>
        /// InitAudios sets this to true after it fills the audio list, whether or not any
        /// microphone was found; the checked and unchecked commands both forward its value to
        /// IsOpenMicroForVideoDesk on the navigation view model.
        /// </summary>
        private bool isOpenMicroForRecord;

        /// <summary>
        /// Gets or sets a value indicating whether open the microphone for record.
        /// </summary>
        public bool IsOpenMicroForRecord
        {
            get { return this.isOpenMicroForRecord; }
            set
            {
                this.isOpenMicroForRecord = value;
                this.RaisePropertyChanged("IsOpenMicroForRecord");
            }
        }

        /// <summary>
        /// Video file-name prefix, loaded from VisualizerParameter.PrefixForVideo by
        /// InitVideoNameSetting and written back by PrefixTextChanged; Default sets VIDEO_.
        /// </summary>
        private string prefixForVideo = string.Empty;

        /// <summary>
        /// Gets or sets Prefix for Video.
        /// </summary>
        public string PrefixForVideo
        {
            get
            {
                return this.prefixForVideo;
            }

            set
            {
                this.prefixForVideo = value;
                this.RaisePropertyChanged("PrefixForVideo");
            }
        }

        /// <summary>
        /// Has no initializer, so it stays null if InitVideoNameSetting returns early for lack of a
        /// main view model; Default gives it VIDEO_, the same text as the video prefix.
        /// </summary>
        private string prefixForSM;

        /// <summary>
        /// Gets or sets Prefix For StopMotion.
        /// </summary>
        public string PrefixForSM
        {
            get
            {
                return this.prefixForSM;
            }

            set
            {
                this.prefixForSM = value;
                this.RaisePropertyChanged("PrefixForSM");
            }
        }

        /// <summary>
        /// Photo prefix, loaded from VisualizerParameter.Prefix by InitPhtoNameSetting and written
        /// back by PhtoPrefixTextChanged; Default sets IMG_.
        /// </summary>
        private string prefix = string.Empty;

        /// <summary>
        /// Gets or sets Prefix.
        /// </summary>
        public string Prefix
        {
            get
            {
                return this.prefix;
            }

            set
            {
                this.prefix = value;
                this.RaisePropertyChanged("Prefix");
            }
        }

        /// <summary>
        /// LoadUI makes this Visible only when App.DevieStateEnum is USB and Collapsed for any
        /// other connection state.
        /// </summary>
        private Visibility microBoxVisible;

        /// <summary>
        /// Gets or sets MicroBoxVisible.
        /// </summary>
        public Visibility MicroBoxVisible
        {
            get { return this.microBoxVisible; }
            set
            {
                this.microBoxVisible = value;
                this.RaisePropertyChanged("MicroBoxVisible");
            }
        }

        /// <summary>
        /// Starts as a new NameFormatOptionModel that is not in NameFormatOptionModels;
        /// InitVideoNameSetting and Default replace it with an item from that list, and
        /// SMNameFormatChanged forwards it.
        /// </summary>
        private NameFormatOptionModel nameFormatForSM = new NameFormatOptionModel();

        /// <summary>
        /// Gets or sets name Format for StopMotion.
        /// </summary>
        public NameFormatOptionModel NameFormatForSM
        {
            get { return this.nameFormatForSM; }
            set
            {
                this.nameFormatForSM = value;
                this.RaisePropertyChanged("NameFormatForSM");
            }
        }

        /// <summary>
        /// Video name format, resolved from NameFormatOptionModels by the saved key
        /// Visualizer_RecordNames and pushed to VisualizerParameter.RecordNameFormat by
        /// VdieoNameFormatChanged.
        /// </summary>
        private NameFormatOptionModel nameFormatForVideo = new NameFormatOptionModel();

        /// <summary>
        /// Gets or sets name Format for video.
        /// </summary>
        public NameFormatOptionModel NameFormatForVideo
        {
            get { return this.nameFormatForVideo; }
            set
            {
                this.nameFormatForVideo = value;
                this.RaisePropertyChanged("NameFormatForVideo");
            }
        }

        /// <summary>
        /// Shared list of the two naming choices, Number then DateTime, filled by
        /// InitPhtoNameSetting; the photo, video and SM name formats all select items from it.
        /// </summary>
        private ObservableCollection<NameFormatOptionModel> nameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();

        /// <summary>
        /// Gets or sets name Format Option Models
        /// </summary>
        public ObservableCollection<NameFormatOptionModel> NameFormatOptionModels
        {
            get { return this.nameFormatOptionModels; }
            set
            {
                this.nameFormatOptionModels = value;
                this.RaisePropertyChanged("NameFormatOptionModels");
            }
        }

        /// <summary>
        /// Unlike most collections here it has no initializer and is null until InitImageSetting
        /// creates it with the FullColor and BlackAndWhiteDocument entries.
        /// </summary>
        private ObservableCollection<ImageSettingOptionModel> imageSettingOptionModels;

        /// <summary>
        /// Gets or sets Image Setting Option Models.
        /// </summary>
        public ObservableCollection<ImageSettingOptionModel> ImageSettingOptionModels
        {
            get { return this.imageSettingOptionModels; }

            set
            {
                this.imageSettingOptionModels = value;
                this.RaisePropertyChanged("ImageSettingOptionModels");
            }
        }

        /// <summary>
        /// Selected image mode, resolved by NavigationHelper from the saved key
        /// Visualizer_ImageSetting among the two image setting options.
        /// </summary>
        private ImageSettingOptionModel selectedImageSettingOptionModel;

        /// <summary>
        /// Gets or sets Selected Image Setting Option Model.
        /// </summary>
        public ImageSettingOptionModel SelectedImageSettingOptionModel
        {
            get { return this.selectedImageSettingOptionModel; }
            set
            {
                this.selectedImageSettingOptionModel = value;
                this.RaisePropertyChanged("SelectedImageSettingOptionModel");
            }
        }

        private string imageSettingText;

        /// <summary>
        /// Gets or sets ImageSettingText.
        /// </summary>
        public string ImageSettingText
        {
            get { return this.imageSettingText; }
            set
            {
                this.imageSettingText = value;
                this.RaisePropertyChanged("ImageSettingText");
            }
        }

        private string captureModeText;

        /// <summary>
        /// Gets or sets CaptureModeText.
        /// </summary>
        public string CaptureModeText
        {
            get { return this.captureModeText; }
            set
            {
                this.captureModeText = value;
                this.RaisePropertyChanged("CaptureModeText");
            }
        }

        /// <summary>
        /// Photo name format, resolved from the saved key Visualizer_Names and pushed to
        /// VisualizerParameter.NameFormat by NameFormatChanged; Default resets it to the first list
        /// item, which is Number once InitPhtoNameSetting has filled the list.
        /// </summary>
        private NameFormatOptionModel nameFormat = new NameFormatOptionModel();

        /// <summary>
        /// Gets or sets Name Format.
        /// </summary>
        public NameFormatOptionModel NameFormat
        {
            get { return this.nameFormat; }
            set
            {
                this.nameFormat = value;
                this.RaisePropertyChanged("NameFormat");
            }
        }

        /// <summary>
        /// The empty list created here is replaced by InitailizedOutputFormat with options built
        /// from App.SoftwareModel.OutputFormatCollectionForVisualizer.
        /// </summary>
        private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModel = new ObservableCollection<OutputFormatOptionModel>();

        /// <summary>
        /// Gets or sets Output Format Option Model.
        /// </summary>
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModels
        {
            get { return this.outputFormatOptionModel; }
            set
            {
                this.outputFormatOptionModel = value;
                this.RaisePropertyChanged("OutputFormatOptionModels");
            }
        }

        /// <summary>
        /// Photo output format, resolved from the saved key Visualizer_OutPut and forwarded by
        /// OutPutFormatChanged; Default picks the JPG entry.
        /// </summary>
        private OutputFormatOptionModel outputFormat = new OutputFormatOptionModel();

        /// <summary>
        /// Gets or sets OutPutFormat.
        /// </summary>
        public OutputFormatOptionModel OutputFormat
        {
            get { return this.outputFormat; }
            set
            {
                this.outputFormat = value;
                this.RaisePropertyChanged("OutputFormat");
            }
        }

        /// <summary>
        /// Created by InitCompression with Standard, Low and High in that order and null before
        /// that call; both the recording and the SM compression choices select from it.
        /// </summary>
        private ObservableCollection<CompressionOptionModel> compressionOptionModels;

        /// <summary>
        /// Gets or sets CompressionOptionModels.
        /// </summary>
        public ObservableCollection<CompressionOptionModel> CompressionOptionModels
        {
            get { return this.compressionOptionModels; }
            set
            {
                this.compressionOptionModels = value;
                this.RaisePropertyChanged("CompressionOptionModels");
            }
        }

        /// <summary>
        /// SM compression, matched against the saved value of Visualizer_StopMotion_Quality; null
        /// when that value matches none of the three options.
        /// </summary>
        private CompressionOptionModel curSMCompression;

        /// <summary>
        /// Gets or sets curSMCompression.
        /// </summary>
        public CompressionOptionModel CurSMCompression
        {
            get { return this.curSMCompression; }
            set
            {
                this.curSMCompression = value;
                this.RaisePropertyChanged("CurSMCompression");
            }
        }

        private ObservableCollection<RecordRateModel> recordRateModels = new ObservableCollection<RecordRateModel>();

        /// <summary>
        /// Gets or sets RecordRateModels.
        /// </summary>
        public ObservableCollection<RecordRateModel> RecordRateModels
        {
            get { return this.recordRateModels; }
            set
            {
                this.recordRateModels = value;
                this.RaisePropertyChanged("RecordRateModels");
            }
        }

        /// <summary>
        /// This and most other Text properties below hold localized labels that
        /// RegisterLanguageHandle reloads from LanguageHelper.CurrentPackage; their setters only
        /// store and notify.
        /// </summary>
        private string generalText;

        /// <summary>
        /// Gets or sets GeneralText.
        /// </summary>
        public string GeneralText
        {
            get { return this.generalText; }
            set
            {
                this.generalText = value;
                this.RaisePropertyChanged("GeneralText");
            }
        }

        private string snapshotText;

        /// <summary>
        /// Gets or sets SnapshotText.
        /// </summary>
        public string SnapshotText
        {
            get { return this.snapshotText; }
            set
            {
                this.snapshotText = value;
                this.RaisePropertyChanged("SnapshotText");
            }
        }

        private string recordingText;

        public string RecordingText
        {
            get { return this.recordingText; }
            set
            {
                this.recordingText = value;
                this.RaisePropertyChanged("RecordingText");
            }
        }

        private string aboutText;

        /// <summary>
        /// Gets or sets AboutText.
        /// </summary>
        public string AboutText
        {
            get { return this.aboutText; }
            set
            {
                this.aboutText = value;
                this.RaisePropertyChanged("AboutText");
            }
        }

        private string deviceNameText;

        /// <summary>
        /// Gets or sets DeviceNameText.
        /// </summary>
        public string DeviceNameText
        {
            get { return this.deviceNameText; }
            set
            {
                this.deviceNameText = value;
                this.RaisePropertyChanged("DeviceNameText");
            }
        }

        private string deviceIdText;

        /// <summary>
        /// Gets or sets DeviceIdText.
        /// </summary>
        public string DeviceIdText
        {
            get { return this.deviceIdText; }
            set
            {
                this.deviceIdText = value;
                this.RaisePropertyChanged("DeviceIdText");
            }
        }

        private string snText;

        /// <summary>
        /// Gets or sets SNText.
        /// </summary>
        public string SNText
        {
            get { return this.snText; }
            set
            {
                this.snText = value;
                this.RaisePropertyChanged("SNText");
            }
        }

        private string resolutionText;

        /// <summary>
        /// Gets or sets ResolutionText.
        /// </summary>
        public string ResolutionText
        {
            get { return this.resolutionText; }
            set
            {
                this.resolutionText = value;
                this.RaisePropertyChanged("ResolutionText");
            }
        }

        private string firmwareVersionText;

        /// <summary>
        /// Gets or sets FirmwareVersionText.
        /// </summary>
        public string FirmwareVersionText
        {
            get { return this.firmwareVersionText; }
            set
            {
                this.firmwareVersionText = value;
                this.RaisePropertyChanged("FirmwareVersionText");
            }
        }

        private string outputformatText;

        /// <summary>
        /// Gets or sets OutPutFormatText.
        /// </summary>
        public string OutPutFormatText
        {
            get { return this.outputformatText; }
            set
            {
                this.outputformatText = value;
                this.RaisePropertyChanged("OutPutFormatText");
            }
        }

        private string videoQualityText;

        /// <summary>
        /// Gets or sets videoQualityText.
        /// </summary>
        public string VideoQualityText
        {
            get { return this.videoQualityText; }
            set
            {
                this.videoQualityText = value;
                this.RaisePropertyChanged("VideoQualityText");
            }
        }

        private string enableMicrophoneText;

        /// <summary>
        /// Gets or sets enableMicrophoneText.
        /// </summary>
        public string EnableMicrophoneText
        {
            get { return this.enableMicrophoneText; }
            set
            {
                this.enableMicrophoneText = value;
                this.RaisePropertyChanged("EnableMicrophoneText");
            }
        }

        private string fileNameSettingsText;

        /// <summary>
        /// Gets or sets FileNameSettingsText.
        /// </summary>
        public string FileNameSettingsText
        {
            get { return this.fileNameSettingsText; }
            set
            {
                this.fileNameSettingsText = value;
                this.RaisePropertyChanged("FileNameSettingsText");
            }
        }

        private string prefixText;

        /// <summary>
        /// Gets or sets PrefixText.
        /// </summary>
        public string PrefixText
        {
            get { return this.prefixText; }
            set
            {
                this.prefixText = value;
                this.RaisePropertyChanged("PrefixText");
            }
        }

        private string snapshotTimerText;

        /// <summary>
        /// Gets or sets SnapshotTimerText.
        /// </summary>
        public string SnapshotTimerText
        {
            get { return this.snapshotTimerText; }
            set
            {
                this.snapshotTimerText = value;
                this.RaisePropertyChanged("SnapshotTimerText");
            }
        }

        private string repeatSnapshotAutomatically;

        /// <summary>
        /// Gets or sets RepeatSnapshotAutomatically.
        /// </summary>
        public string RepeatSnapshotAutomatically
        {
            get { return this.repeatSnapshotAutomatically; }
            set
            {
                this.repeatSnapshotAutomatically = value;
                this.RaisePropertyChanged("RepeatSnapshotAutomatically");
            }
        }

        private string defaultText;

        /// <summary>
        /// Gets or sets DefaultText.
        /// </summary>
        public string DefaultText
        {
            get { return this.defaultText; }
            set
            {
                this.defaultText = value;
                this.RaisePropertyChanged("DefaultText");
            }
        }

        private string closeText;

        /// <summary>
        /// Gets or sets CloseText.
        /// </summary>
        public string CloseText
        {
            get { return this.closeText; }
            set
            {
                this.closeText = value;
                this.RaisePropertyChanged("CloseText");
            }
        }

        private string fileSavingLocationText;

        /// <summary>
        /// Gets or sets FileSavingLocationText.
        /// </summary>
        public string FileSavingLocationText
        {
            get { return this.fileSavingLocationText; }
            set
            {
                this.fileSavingLocationText = value;
                this.RaisePropertyChanged("FileSavingLocationText");
            }
        }

        private string broswerText;

        /// <summary>
        /// Gets or sets BroswerText.
        /// </summary>
        public string BroswerText
        {
            get { return this.broswerText; }
            set
            {
                this.broswerText = value;
                this.RaisePropertyChanged("BroswerText");
            }
        }

        private string languageText;

        /// <summary>
        /// Gets or sets languageText.
        /// </summary>
        public string LanguageText
        {
            get
            {
                return this.languageText;
            }
            set
            {
                this.languageText = value;
                this.RaisePropertyChanged("LanguageText");
            }
        }

        private string nameByText;

        /// <summary>
        /// Gets or sets nameByText.
        /// </summary>
        public string NameByText
        {
            get
            {
                return this.nameByText;
            }
            set
            {
                this.nameByText = value;
                this.RaisePropertyChanged("NameByText");
            }
        }

        private string cameraSettingText;

        /// <summary>
        /// Gets or sets CameraSettingText.
        /// </summary> 
        public string CameraSettingText
        {
            get
            {
                return this.cameraSettingText;
            }
            set
            {
                this.cameraSettingText = value;
                this.RaisePropertyChanged("CameraSettingText");
            }
        }

        private string noText;

        /// <summary>
        /// Gets or sets NoText.
        /// </summary>
        public string NoText
        {
            get
            {
                return this.noText;
            }
            set
            {
                this.noText = value;
                this.RaisePropertyChanged("NoText");
            }
        }

        private string connectTypeText;

        /// <summary>
        /// Gets or sets ConnectTypeText.
        /// </summary>
        public string ConnectTypeText
        {
            get
            {
                return this.connectTypeText;
            }
            set
            {
                this.connectTypeText = value;
                this.RaisePropertyChanged("ConnectTypeText");
            }
        }

        private string macAddressText;

        /// <summary>
        /// Gets or sets MacAddressText.
        /// </summary>
        public string MacAddressText
        {
            get
            {
                return this.macAddressText;
            }
            set
            {
                this.macAddressText = value;
                this.RaisePropertyChanged("MacAddressText");
            }
        }

        private string statusText;

        /// <summary>
        /// Gets or sets StatusText.
        /// </summary>
        public string StatusText
        {
            get
            {
                return this.statusText;
            }
            set
            {
                this.statusText = value;
                this.RaisePropertyChanged("StatusText");
            }
        }

        /// <summary>
        /// Set once in InitializedAttribute from App.SoftwareModel.VersionLabelText, not from the
        /// language package.
        /// </summary>
        private string softWareVersion;

        /// <summary>
        /// Gets or sets SoftWareVersion
        /// </summary>
        public string SoftWareVersion
        {
            get
            {
                return this.softWareVersion;
            }
            set
            {
                this.softWareVersion = value;
                this.RaisePropertyChanged("SoftWareVersion");
            }
        }

        /// <summary>
        /// Filled by RegisterLanguageHandle from App.SoftwareModel.SoftwareRightText, or with an
        /// empty string when that text is null or empty.
        /// </summary>
        private string copyrightTxt;
        /// <summary>
        /// Gets or sets CopyrightTxt.
        /// </summary>
        public string CopyrightTxt
        {
            get
            {
                return this.copyrightTxt;
            }
            set
            {
                this.copyrightTxt = value;
                this.RaisePropertyChanged("CopyrightTxt");
            }
        }

        /// <summary>
        /// RegisterLanguageHandle uses App.SoftwareModel.Soft_Name when it is set and otherwise the
        /// localized Key_VisualCamText label.
        /// </summary>
        private string softWareName;

        /// <summary>
        /// Gets or sets SoftWareName
        /// </summary>
        public string SoftWareName
        {
            get
            {
                return this.softWareName;
            }
            set
            {
                this.softWareName = value;
                this.RaisePropertyChanged("SoftWareName");
            }
        }

        /// <summary>
        /// Visible only when App.SoftwareModel.IsShowSN equals 1; any other value collapses it.
        /// </summary>
        private Visibility snVisible;

        public Visibility SNVisible
        {
            get
            {
                return this.snVisible;
            }
            set
            {
                this.snVisible = value;
                this.RaisePropertyChanged("SNVisible");
            }
        }

        /// <summary>
        /// Starts true. The property is spelled IsOpenArial and that exact string is what the
        /// setter raises in PropertyChanged, so bindings must use this spelling.
        /// </summary>
        private bool isOpenAerial = true;

        /// <summary>
        /// Gets or sets IsOpenArial.
        /// </summary>
        public bool IsOpenArial
        {
            get
            {
                return this.isOpenAerial;
            }
            set
            {
                this.isOpenAerial = value;
                this.RaisePropertyChanged("IsOpenArial");
            }
        }

        /// <summary>
        /// Assigned in two places: InitializedAttribute shows it when
        /// App.SoftwareModel.IsDisableAerial is 0, and InitAerial on each load can collapse it
        /// again based on the devices and connection state.
        /// </summary>
        private Visibility aerialSetVisible;

        /// <summary>
        /// Gets or sets AerialSetVisible.
        /// </summary>
        public Visibility AerialSetVisible
        {
            get
            {
                return this.aerialSetVisible;
            }
            set
            {
                this.aerialSetVisible = value;
                this.RaisePropertyChanged("AerialSetVisible");
            }
        }

        private string nameFormatText;

        /// <summary>
        /// Gets or sets NameFormatText.
        /// </summary>
        public string NameFormatText
        {
            get
            {
                return this.nameFormatText;
            }
            set
            {
                this.nameFormatText = value;
                this.RaisePropertyChanged("NameFormatText");
            }
        }

        private string aerialEnableText;

        /// <summary>
        /// Gets or sets AerialEnableText.
        /// </summary>
        public string AerialEnableText
        {
            get
            {
                return this.aerialEnableText;
            }
            set
            {
                this.aerialEnableText = value;
                this.RaisePropertyChanged("AerialEnableText");
            }
        }

        /// <summary>
        /// SM output format, chosen from the video output list by the saved key
        /// Visualizer_StopMotion_Output and forwarded to
        /// VisualizerParameter.StopMotionOutputFormat.
        /// </summary>
        private OutputFormatOptionModel curSMOutPutFormat;

        /// <summary>
        /// Gets or sets CurSMOutPutFormat.
        /// </summary>
        public OutputFormatOptionModel CurSMOutPutFormat
        {
            get
            {
                return this.curSMOutPutFormat;
            }
            set
            {
                this.curSMOutPutFormat = value;
                this.RaisePropertyChanged("CurSMOutPutFormat");
            }
        }

        private string stopMotionText;

        /// <summary>
        /// Gets or sets stopMotionText.
        /// </summary>
        public string StopMotionText
        {
            get
            {
                return this.stopMotionText;
            }
            set
            {
                this.stopMotionText = value;
                this.RaisePropertyChanged("StopMotionText");
            }
        }

        /// <summary>
        /// Visible only when App.SoftwareModel.IsVisibleStopMotion equals 1.
        /// </summary>
        private Visibility stopMotionSetVisible;

        /// <summary>
        /// Gets or sets prefixStopMotionSetVisibility.
        /// </summary>
        public Visibility StopMotionSetVisible
        {
            get
            {
                return this.stopMotionSetVisible;
            }
            set
            {
                this.stopMotionSetVisible = value;
                this.RaisePropertyChanged("StopMotionSetVisible");
            }
        }

        /// <summary>
        /// True disables the video quality choice; LoadUI sets it when no device is found or the
        /// device offers a video format whose upper-cased name is H.264.
        /// </summary>
        private bool videoQualityDisable;

        public bool VideoQualityDisable
        {
            get { return this.videoQualityDisable; }
            set
            {
                this.videoQualityDisable = value;
                this.RaisePropertyChanged("VideoQualityDisable");
            }
        }

        /// <summary>
        /// Forms a radio pair with IsCaptureWithoutAnnotation: each capture command sets one true
        /// and the other false, and the initial state is without annotation.
        /// </summary>
        private bool isCaptureWithAnnotation;

        /// <summary>
        /// Gets or sets a value indicating whether IsCaptureWithAnnotation
        /// </summary>
        public bool IsCaptureWithAnnotation
        {
            get
            {
                return this.isCaptureWithAnnotation;
            }

            set
            {
                this.isCaptureWithAnnotation = value;
                this.RaisePropertyChanged("IsCaptureWithAnnotation");
            }
        }

        private bool isCaptureWithoutAnnotation = true;

        /// <summary>
        /// Gets or sets a value indicating whether IsCaptureWithoutAnnotation.
        /// </summary>
        public bool IsCaptureWithoutAnnotation
        {
            get
            {
                return this.isCaptureWithoutAnnotation;
            }

            set
            {
                this.isCaptureWithoutAnnotation = value;
                this.RaisePropertyChanged("IsCaptureWithoutAnnotation");
            }
        }

        private string captureWithoutAnnotationText;

        /// <summary>
        /// Gets or sets captureWithoutAnnotationText.
        /// </summary>
        public string CaptureWithoutAnnotationText
        {
            get
            {
                return this.captureWithoutAnnotationText;
            }
            set
            {
                this.captureWithoutAnnotationText = value;
                this.RaisePropertyChanged("CaptureWithoutAnnotationText");
            }
        }

        private string captureWithAnnotationText;

        /// <summary>
        /// Gets or sets captureWithAnnotationText.
        /// </summary>
        public string CaptureWithAnnotationText
        {
            get
            {
                return this.captureWithAnnotationText;
            }
            set
            {
                this.captureWithAnnotationText = value;
                this.RaisePropertyChanged("CaptureWithAnnotationText");
            }
        }
        #endregion

        /// <summary>
        /// Starts Visible here, but InitializedAttribute collapses it.
        /// </summary>
        private Visibility deviceIdVisible = Visibility.Visible;

        /// <summary>
        /// Gets or sets device id show visible
        /// </summary>
        public Visibility DeviceIdVisible
        {
            get { return this.deviceIdVisible; }
            set
            {
                this.deviceIdVisible = value;
                this.RaisePropertyChanged("DeviceIdVisible");
            }
        }

        /// <summary>
        /// Starts Visible and no member of this class changes it.
        /// </summary>
        private Visibility deviceNameVisible = Visibility.Visible;

        /// <summary>
        /// Gets or sets deviceNameVisible.
        /// </summary>
        public Visibility DeviceNameVisible
        {
            get { return this.deviceNameVisible; }
            set
            {
                this.deviceNameVisible = value;
                this.RaisePropertyChanged("DeviceNameVisible");
            }
        }
        #endregion


        #region Command

        /// <summary>
        /// Open auto Wi-Fi command.
        /// </summary>
        public ICommand OpenAutoWiFiCommand { get; set; }

        /// <summary>
        /// Close auto Wi-Fi command.
        /// </summary>
        public ICommand CloseAutoWiFiCommand { get; set; }

        /// <summary>
        /// Folder Broswer Command.
        /// </summary>
        public ICommand FolderBroswerCommand { get; set; }

        /// <summary>
        /// Default Command.
        /// </summary>
        public ICommand DefaultCommand { get; set; }

        /// <summary>
        /// Close Command.
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        ///  Gets or Sets Loaded Command.
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        /// <summary>
        /// Gets or sets switch language Command.
        /// </summary>
        public ICommand SwitchLanguageCommand { get; set; }

        /// <summary>
        /// MouseLeftButtonDown Command.
        /// </summary>
        public ICommand MouseLeftButtonDownCommand { get; set; }

        /// <summary>
        /// Gets or sets OutPutFormat Changed Command.
        /// </summary>
        public ICommand VideoOutPutFormatChangedCommand { get; set; }
        /// <summary>
        /// Gets or sets OutPutFormat Changed Command.
        /// </summary>
        public ICommand SMOutPutFormatChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets Record compression Changed Command.
        /// </summary>
        public ICommand RecordCompressionChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets audio Changed Command.
        /// </summary>
        public ICommand AudioChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets OpenMicroForRecordChecked Command.
        /// </summary>
        public ICommand OpenMicroForRecordCheckedCommand { get; set; }

        /// <summary>
        /// Gets or sets OpenMicroForRecordUnChecked Command.
        /// </summary>
        public ICommand OpenMicroForRecordUnCheckedCommand { get; set; }

        /// <summary>
        /// Gets or sets prefix TextChanged Command.
        /// </summary>
        public ICommand PrefixTextChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets vdieo NameFormat Changed Command.
        /// </summary>
        public ICommand VdieoNameFormatChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets OutPutFormat Changed Command.
        /// </summary>
        public ICommand OutPutFormatChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets prefix TextChanged Command.
        /// </summary>
        public ICommand PhtoPrefixTextChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets NameFormat Changed Command.
        /// </summary>
        public ICommand NameFormatChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets AdvanceSetting Command.
        /// </summary>
        public ICommand AdvanceSettingCommand { get; set; }

        /// <summary>
        /// Gets or sets OpenAerialCommand.
        /// </summary>
        public ICommand OpenAerialCommand { get; set; }

        /// <summary>
        /// Gets or sets CloseArialCommand.
        /// </summary>
        public ICommand CloseAerialCommand { get; set; }

        /// <summary>
        /// Gets or sets compression Changed Command.
        /// </summary>
        public ICommand SMCompressionChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets name Format Changed Command.
        /// </summary> 
        public ICommand SMNameFormatChangedCommand { get; set; }


        /// <summary>
        /// Gets or sets prefix TextChanged Command.
        /// </summary>
        public ICommand SMPrefixTextChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets CaptureWithoutAnnotationCommand.
        /// </summary>
        public ICommand CaptureWithoutAnnotationCommand { get; set; }
        /// <summary>
        /// Gets or sets CaptureWithAnnotaionCommand.
        /// </summary>
        public ICommand CaptureWithAnnotaionCommand { get; set; }

        #endregion

        #region Private Member

        /// <summary>
        /// Gets or sets a value indicating whether is loaded languge.
        /// </summary>
        private static bool isLoadedLanguge { get; set; }
        /// <summary>
        /// Gets or sets languageKey.
        /// </summary>
        private static string languageKey { get; set; }

        #endregion
        #region Override Base

        /// <summary>
        /// INITIALIZED ATTRIBUTE
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Language loading runs on a background task whose UI part is invoked on the
            // dispatcher, so LanguageCollection and LanguageIndex may be filled only after this
            // method returns.
            this.LoadLanguage();

            this.InitailizedOutputFormat();            

            this.InitCompression();
            // When the global microphone list is still empty, InitAudios starts a background task
            // and AudioDeviceCollection stays empty until that task's continuation fills it.
            this.InitAudios();

            // InitPhtoNameSetting must precede InitVideoNameSetting: it adds the two items to
            // NameFormatOptionModels, and the video and SM name lookups search that same list.
            this.InitPhtoNameSetting();
            this.InitVideoNameSetting();
            this.InitImageSetting();

            #region SetSource
            // The saved flag records whether auto Wi-Fi is closed, hence the negation; a saved
            // true shows the switch off.
            this.IsOpenAutoWiFi = !LastSettingHelper.ReadValue<bool>("lastsetting", "Key_IsCloseAutoWiFiConnection:True");
            ShowHandWritingVisibility = Visibility.Visible;
            this.ShowCaptureModeVisibility = Visibility.Collapsed;

            this.IsShowAutoWiFiVisibility = Visibility.Visible;

            this.LogoImage = new BitmapImage(new Uri(string.Format("pack://application:,,,{0}", App.SoftwareModel.AboutIcon), UriKind.RelativeOrAbsolute));
            // The sub logo is optional: an empty SubLogoIcon2 hides it and leaves SubLogoImage
            // unassigned.
            if (!string.IsNullOrEmpty(App.SoftwareModel.SubLogoIcon2))
            {
                this.SubLogoVisible = true;
                this.SubLogoImage = new BitmapImage(new Uri(string.Format("pack://application:,,,{0}", App.SoftwareModel.SubLogoIcon2), UriKind.RelativeOrAbsolute));
            }
            else
            {
                this.SubLogoVisible = false;
            }

            this.SoftWareVersion = App.SoftwareModel.VersionLabelText;

            // These three flags compare exact values: IsShowSN must be 1, IsDisableAerial must be
            // 0 and IsVisibleStopMotion must be 1 for their sections to show; any other value
            // collapses them.
            if (App.SoftwareModel.IsShowSN == 1)
                this.SNVisible = Visibility.Visible;
            else
                this.SNVisible = Visibility.Collapsed;

            if (App.SoftwareModel.IsDisableAerial == 0)
                this.AerialSetVisible = Visibility.Visible;
            else
                this.AerialSetVisible = Visibility.Collapsed;

            if (App.SoftwareModel.IsVisibleStopMotion == 1)
                this.StopMotionSetVisible = Visibility.Visible;
            else
                this.StopMotionSetVisible = Visibility.Collapsed;

            this.DeviceIdVisible = Visibility.Collapsed;
            #endregion
        }

        /// <summary>
        /// INITIALIZED COMMAND
        /// </summary>
        protected override void InitializedCommand()
        {
            // Handlers typed on EventCommandParameter receive the event wrapper from the view,
            // while the object-typed ones (browse, close, loaded, default, advanced) receive the
            // plain command parameter.
            this.OpenAutoWiFiCommand = new DelegateCommand<EventCommandParameter>(this.OpenAutoWiFiAction);
            this.CloseAutoWiFiCommand = new DelegateCommand<EventCommandParameter>(this.CloseAutoWiFiAction);

            this.FolderBroswerCommand = new DelegateCommand<object>(this.BroswerFolder);
            this.SwitchLanguageCommand = new DelegateCommand<EventCommandParameter>(this.SwitchLanguage);
            // Close casts its parameter to Window, so the view must pass the dialog window as the
            // command parameter.
            this.CloseCommand = new DelegateCommand<object>(this.Close);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(this.MouseLeftButtonDown);
            this.VideoOutPutFormatChangedCommand = new DelegateCommand<EventCommandParameter>(this.VideoOutPutFormatChanged);
            this.RecordCompressionChangedCommand = new DelegateCommand<EventCommandParameter>(this.RecordCompressionChanged);
            this.AudioChangedCommand = new DelegateCommand<EventCommandParameter>(this.AudioChanged);
            this.OpenMicroForRecordUnCheckedCommand = new DelegateCommand<EventCommandParameter>(this.OpenMicroForRecordUnChecked);
            this.OpenMicroForRecordCheckedCommand = new DelegateCommand<EventCommandParameter>(this.OpenMicroForRecordChecked);
            this.PrefixTextChangedCommand = new DelegateCommand<EventCommandParameter>(this.PrefixTextChanged);
            this.VdieoNameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(this.VdieoNameFormatChanged);
            this.OutPutFormatChangedCommand = new DelegateCommand<EventCommandParameter>(this.OutPutFormatChanged);
            this.PhtoPrefixTextChangedCommand = new DelegateCommand<EventCommandParameter>(this.PhtoPrefixTextChanged);
            this.NameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(this.NameFormatChanged);

            // Loaded is also public and repeats the device, folder, aerial and UI refresh every
            // time the view raises its load event.
            this.LoadedCommand = new DelegateCommand<object>(this.Loaded);
            this.DefaultCommand = new DelegateCommand<object>(this.Default);
            this.AdvanceSettingCommand = new DelegateCommand<object>(this.AdvanceSetting);
            this.OpenAerialCommand = new DelegateCommand<EventCommandParameter>(this.OpenAerial);
            this.CloseAerialCommand = new DelegateCommand<EventCommandParameter>(this.CloseAerial);
            this.SMOutPutFormatChangedCommand = new DelegateCommand<EventCommandParameter>(this.SMOutPutFormatChanged);

            this.SMCompressionChangedCommand = new DelegateCommand<EventCommandParameter>(this.SMCompressionChanged);
            this.SMNameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(this.SMNameFormatChanged);
            this.SMPrefixTextChangedCommand = new DelegateCommand<EventCommandParameter>(this.SMPrefixTextChanged);

            this.CaptureWithoutAnnotationCommand = new DelegateCommand<EventCommandParameter>(this.CaptureWithoutAnnotation);
            this.CaptureWithAnnotaionCommand = new DelegateCommand<EventCommandParameter>(this.CaptureWithAnnotaion);
        }
        
        /// <summary>
        /// RegisterLanguageHandle
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Update Navigation display Name.
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            // Without a registered main view model this returns before any label is touched, so
            // every localized text keeps its previous value.
            if (mainViewModel == null)
            {
                return;
            }

            // Each option list is passed to the navigation view model's UpdateOptionDisplayName;
            // the lists themselves are not replaced here, and the two created lazily may still be
            // null if their Init methods have not run.
            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            visualizerNavigationViewModel.UpdateOptionDisplayName(this.OutputFormatOptionModelsForVideo);
            visualizerNavigationViewModel.UpdateOptionDisplayName(this.RecordRateModels);
            visualizerNavigationViewModel.UpdateOptionDisplayName(this.NameFormatOptionModels);
            visualizerNavigationViewModel.UpdateOptionDisplayName(this.OutputFormatOptionModels);
            visualizerNavigationViewModel.UpdateOptionDisplayName(this.CompressionOptionModels);
            visualizerNavigationViewModel.UpdateOptionDisplayName(this.ImageSettingOptionModels);
            // Each label is a lookup in the current language package by key; the reset label uses
            // the shared constant GenericKey.Key_HotkeySetting_Reset instead of a literal key.
            this.AboutText = LanguageHelper.CurrentPackage["Key_HeaderBar_About"];
            this.RecordingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONRECORDTKEY"];
            this.GeneralText = LanguageHelper.CurrentPackage["Key_GeneralText"];
            this.SnapshotText = LanguageHelper.CurrentPackage["Key_SnapshotText"];
            this.FirmwareVersionText = LanguageHelper.CurrentPackage["Key_About_FirmwareVerTitle"];
            this.ResolutionText = LanguageHelper.CurrentPackage["Key_About_MaxResolutionTitle"];
            this.SNText = LanguageHelper.CurrentPackage["Key_About_SerialNumberTitle"];
            this.DeviceIdText = LanguageHelper.CurrentPackage["Key_About_CameraModelTitle"];
            this.DeviceNameText = LanguageHelper.CurrentPackage["Key_About_DeviceNameTitle"];
            this.OutPutFormatText = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            this.VideoQualityText = LanguageHelper.CurrentPackage["Key_VideoQualityText"];
            this.EnableMicrophoneText = LanguageHelper.CurrentPackage["Key_EnableMicrophoneText"];
            this.AutoWiFiText = LanguageHelper.CurrentPackage["Key_AutoWiFiText"];
            this.FileNameSettingsText = LanguageHelper.CurrentPackage["Key_FileNameSettingsText"];
            this.PrefixText = LanguageHelper.CurrentPackage["Key_Prefix"];
            this.SnapshotTimerText = LanguageHelper.CurrentPackage["Key_SnapshotTimerText"];
            this.RepeatSnapshotAutomatically = LanguageHelper.CurrentPackage["Key_RepeatSnapshotAutomatically"];
            this.DefaultText = LanguageHelper.CurrentPackage[GenericKey.Key_HotkeySetting_Reset];
            this.CloseText = LanguageHelper.CurrentPackage["CLOSEKEY"];
            this.BroswerText = LanguageHelper.CurrentPackage["CHOICEFOLDERKEY"];
            this.FileSavingLocationText = LanguageHelper.CurrentPackage["Key_FileSavingLocationText"];
            this.LanguageText = LanguageHelper.CurrentPackage["Key_InterfaceLanguage"];
            this.NameByText= LanguageHelper.CurrentPackage["Key_NamedBy"];
            this.CameraSettingText = LanguageHelper.CurrentPackage["Key_CameraSettingText"];
            this.NoText = LanguageHelper.CurrentPackage["PICTURENUMBERKEY"];
            this.ConnectTypeText = LanguageHelper.CurrentPackage["Key_ConnectTypeText"];
            this.MacAddressText = LanguageHelper.CurrentPackage["Key_MacAddressText"];
            this.StatusText = LanguageHelper.CurrentPackage["Key_StatusText"];
            if (string.IsNullOrEmpty(App.SoftwareModel.SoftwareRightText))
                this.CopyrightTxt = "";
            else
                this.CopyrightTxt = App.SoftwareModel.SoftwareRightText;

            if (string.IsNullOrEmpty(App.SoftwareModel.Soft_Name))
                this.SoftWareName = LanguageHelper.CurrentPackage["Key_VisualCamText"];
            else
                this.SoftWareName = App.SoftwareModel.Soft_Name;

            this.AerialEnableText = LanguageHelper.CurrentPackage["Key_AerialEnableText"];
            this.StopMotionText = LanguageHelper.CurrentPackage["Key_StopMotionText"];
            this.CaptureWithAnnotationText = LanguageHelper.CurrentPackage["Key_CaptureWithAnnotationText"];
            this.CaptureWithoutAnnotationText = LanguageHelper.CurrentPackage["Key_CaptureWithoutAnnotationText"];
            this.ImageSettingText = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            this.CaptureModeText = LanguageHelper.CurrentPackage["Key_CaptureMode"];
        }

        /// <summary>
        /// Turns on the with-annotation option and off its partner; the parameter is ignored and
        /// nothing is sent to the navigation view model.
        /// </summary>
        private void CaptureWithAnnotaion(EventCommandParameter parameter)
        {
            this.IsCaptureWithAnnotation = true;
            this.IsCaptureWithoutAnnotation = false;
        }

        /// <summary>
        /// Mirror of CaptureWithAnnotaion: only the without-annotation option ends up true.
        /// </summary>
        private void CaptureWithoutAnnotation(EventCommandParameter parameter)
        {
            this.IsCaptureWithAnnotation = false;
            this.IsCaptureWithoutAnnotation = true;
        }

        /// <summary>
        /// Reads the bound PrefixForSM rather than the event parameter, so the binding must have
        /// updated the property before this command runs.
        /// </summary>
        private void SMPrefixTextChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            visualizerNavigationViewModel.VisualizerParameter.PrefixForSM = this.PrefixForSM;
        }

        /// <summary>
        /// Forwards CurSMCompression as is, which is null when the saved value matched no option.
        /// </summary>
        private void SMCompressionChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            visualizerNavigationViewModel.VisualizerParameter.CurSMCompression = this.CurSMCompression;
        }

        /// <summary>
        /// Recreates the three options in the fixed order Standard, Low, High and then selects the
        /// SM and recording compression from saved enum values; a saved Low, for example, selects
        /// the second item.
        /// </summary>
        private void InitCompression()
        {
            this.CompressionOptionModels = new ObservableCollection<CompressionOptionModel>();
            this.CompressionOptionModels.Add(new CompressionOptionModel
            {
                CompressionType = CompressionEnum.Standard,
                DisplayKey = "Key_Setting_StandardCompression",
            });

            this.CompressionOptionModels.Add(new CompressionOptionModel
            {
                CompressionType = CompressionEnum.Low,
                DisplayKey = "Key_Setting_LowCompression",
            });

            this.CompressionOptionModels.Add(new CompressionOptionModel
            {
                CompressionType = CompressionEnum.High,
                DisplayKey = "Key_Setting_HighCompression",
            });

            // The saved enum is matched by CompressionType; a value equal to none of the three
            // leaves the selection null.
            CompressionEnum smValue = LastSettingHelper.ReadValue<CompressionEnum>("Visualizer_StopMotion_Quality");
            this.CurSMCompression = this.CompressionOptionModels.FirstOrDefault(o => o.CompressionType == smValue);

            CompressionEnum recordVlaue = LastSettingHelper.ReadValue<CompressionEnum>("Visualizer_CompressionVideo");
            this.CurRecordCompresstionModel = this.CompressionOptionModels.FirstOrDefault(o => o.CompressionType == recordVlaue);
        }

        /// <summary>
        /// The SM output choice lands in StopMotionOutputFormat, a differently named member of
        /// VisualizerParameter.
        /// </summary>
        private void SMOutPutFormatChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            visualizerNavigationViewModel.VisualizerParameter.StopMotionOutputFormat = this.CurSMOutPutFormat;
        }

        /// <summary>
        /// Decides aerial visibility for the selected device on each load; an exception is logged
        /// with its stack trace and the previous visibility stays.
        /// </summary>
        private void InitAerial()
        {
            try
            {
                // A missing or empty device list hides the aerial option at once.
                if (DeviceListOps.Instance.DeviceList == null || DeviceListOps.Instance.DeviceList.Count <= 0)
                {
                    AerialSetVisible = Visibility.Collapsed;
                    return;
                }

                // A missing main view model or selected device returns without touching
                // visibility, keeping the value from InitializedAttribute or the previous load.
                CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
                if (mainViewModel == null)
                {
                    return;
                }

                MainDevice mainDevice = mainViewModel.VisualMainViewModel.VisualizerViewModel.GetSelectedDev();
                if (mainDevice == null)
                {
                    return;
                }

                // AP or STA connection states, or a device with IsDeviceScale set, hide the
                // option; every other case shows it.
                if (App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA
                     || mainDevice.IsDeviceScale)
                    AerialSetVisible = Visibility.Collapsed;
                else
                    AerialSetVisible = Visibility.Visible;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("InitAerial error:" + ex.StackTrace);
            }
        }

        /// <summary>
        /// The static AerialModel.IsDisableAerial flag is set before the event is published, so
        /// subscribers reading the flag see the new value.
        /// </summary>
        private void CloseAerial(EventCommandParameter parameter)
        {
            AerialModel.IsDisableAerial = true;
            EventAggregator<ArialStatusChangedEventArg>.Instance.Publish(this, new ArialStatusChangedEventArg() { IsOpen = false });

        }

        /// <summary>
        /// Mirror of CloseAerial: clears the flag first, then publishes IsOpen = true.
        /// </summary>
        private void OpenAerial(EventCommandParameter parameter)
        {
            AerialModel.IsDisableAerial = false;
            EventAggregator<ArialStatusChangedEventArg>.Instance.Publish(this, new ArialStatusChangedEventArg() { IsOpen = true });
        }

        private void AdvanceSetting(object e)
        {
            if (Devices != null && Devices.Count > 0)
            {
                // The count check only rules out an empty list; DeviceIndex itself must already be
                // a valid position.
                SetDeviceModel curDev = Devices[this.DeviceIndex];

                var deviceUrl = "http://" + curDev.Ip;
                SetDeviceSSIDViewModel vm = new SetDeviceSSIDViewModel(deviceUrl);
                SetDeviceSSIDView view = new SetDeviceSSIDView();
                view.DataContext = vm;
                view.ShowDialog();
            }
        }

        /// <summary>
        /// Resets selections to fixed values: English, Standard compression for recording and SM,
        /// JPG photos, MP4 for video and SM, the first name format for all three, IMG_ and VIDEO_
        /// prefixes and auto Wi-Fi off. This method itself writes nothing to VisualizerParameter.
        /// </summary>
        private void Default(object e)
        {
            // Only the selected index moves to en-us; the language package itself is loaded by
            // SwitchLanguage, not here.
            if (this.LanguageCollection.Count > 0)
                this.LanguageIndex = this.LanguageCollection.IndexOf(this.LanguageCollection.FirstOrDefault(o => o.Key == "en-us"));

            CurRecordCompresstionModel = this.CompressionOptionModels.FirstOrDefault(o => o.CompressionType == CompressionEnum.Standard);

            this.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.JPG);
            this.CurVideoOutPutFormat = this.OutputFormatOptionModelsForVideo.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.MP4);

            CurSMCompression = this.CompressionOptionModels.FirstOrDefault(o => o.CompressionType == CompressionEnum.Standard);

            this.NameFormat = this.NameFormatOptionModels.FirstOrDefault();
            // Clears the switch and saves true under the closed-meaning key in one step, matching
            // the inverted reading on load.
            this.IsOpenAutoWiFi = false;
            LastSettingHelper.WriteValue("Key_IsCloseAutoWiFiConnection:True", true);
            this.NameFormatForSM = this.NameFormatOptionModels.FirstOrDefault();
            this.NameFormatForVideo = this.NameFormatOptionModels.FirstOrDefault();
            this.CurSMOutPutFormat = this.OutputFormatOptionModelsForVideo.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.MP4);

            this.PrefixForVideo = "VIDEO_";
            // The SM prefix resets to VIDEO_ too, the same text as the video prefix.
            this.PrefixForSM = "VIDEO_";

            this.Prefix = "IMG_";
        }

        private void NameFormatChanged(EventCommandParameter parameter)
        {
            // Like each forwarding handler here, it looks the main view model up through
            // ViewModelLocator on every call and does nothing if none is registered.
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // The photo name format is written to VisualizerParameter.NameFormat.
            visualizerNavigationViewModel.VisualizerParameter.NameFormat = this.NameFormat;
        }

        private void PhtoPrefixTextChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // Photo prefix text goes to VisualizerParameter.Prefix, read from the bound Prefix
            // property.
            visualizerNavigationViewModel.VisualizerParameter.Prefix = this.Prefix;
        }

        private void OutPutFormatChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // The photo output format is written to VisualizerParameter.OutputFormat.
            visualizerNavigationViewModel.VisualizerParameter.OutputFormat = this.OutputFormat;
        }

        private void VdieoNameFormatChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // The video name format is written to RecordNameFormat, not to a member named for
            // video.
            visualizerNavigationViewModel.VisualizerParameter.RecordNameFormat = this.NameFormatForVideo;
        }

        private void SMNameFormatChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // The SM name format is written to VisualizerParameter.NameFormatForSM.
            visualizerNavigationViewModel.VisualizerParameter.NameFormatForSM = this.NameFormatForSM;
        }

        private void PrefixTextChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // Despite its generic name, this handler serves the video prefix and writes
            // PrefixForVideo.
            visualizerNavigationViewModel.VisualizerParameter.PrefixForVideo = this.PrefixForVideo;
        }

        /// <summary>
        /// Photo name format setting.
        /// </summary>
        private void InitPhtoNameSetting()
        {
            // Returning here also skips adding the two name formats, so NameFormatOptionModels
            // stays empty for the later video and SM lookups.
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            this.Prefix = visualizerNavigationViewModel.VisualizerParameter.Prefix;

            // Order matters: Default takes FirstOrDefault from this list, which is the Number
            // entry.
            this.NameFormatOptionModels.Add(
                new NameFormatOptionModel()
                {
                    NameFormatMode = NameFormatEnum.Number,
                    DisplayKey = "Key_NamedBy_Serial"
                });
            this.NameFormatOptionModels.Add(
                                new NameFormatOptionModel()
                                {
                                    NameFormatMode = NameFormatEnum.DateTime,
                                    DisplayKey = "Key_NamedBy_DateTime"
                                });
            // NavigationHelper resolves the saved key Visualizer_Names to one of the two items
            // just added.
            this.NameFormat = NavigationHelper.GetNameFormatOptionByKey(this.NameFormatOptionModels, "Visualizer_Names");
        }

        /// <summary>
        /// Video name format setting.
        /// </summary>
        private void InitVideoNameSetting()
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // Both prefixes come from the shared VisualizerParameter, not from saved settings, so
            // they reflect what the navigation view model holds at this moment.
            this.PrefixForVideo = visualizerNavigationViewModel.VisualizerParameter.PrefixForVideo;
            this.PrefixForSM = visualizerNavigationViewModel.VisualizerParameter.PrefixForSM;

            // The video and SM lookups search the list filled by InitPhtoNameSetting, each with
            // its own saved key.
            NameFormatForVideo = NavigationHelper.GetNameFormatOptionByKey(this.NameFormatOptionModels, "Visualizer_RecordNames");

            NameFormatForSM = NavigationHelper.GetNameFormatOptionByKey(this.NameFormatOptionModels, "Visualizer_StopMotion_NameFormat");
        }

        private void InitImageSetting()
        {
            // Creates a new list on each call. DisplayName is set here from the current language
            // package, whereas InitCompression and InitPhtoNameSetting set only DisplayKey.
            this.ImageSettingOptionModels = new ObservableCollection<ImageSettingOptionModel>();

            this.ImageSettingOptionModels.Add(
                new ImageSettingOptionModel()
                {
                    DisplayKey = "Key_ImageSettings_Original",
                    ImageSettingMode = ImageSettingEnum.FullColor,
                    DisplayName = LanguageHelper.CurrentPackage["Key_ImageSettings_Original"]
                });

            this.ImageSettingOptionModels.Add(
                new ImageSettingOptionModel()
                {
                    DisplayKey = "Key_ImageSettings_Gray",
                    ImageSettingMode = ImageSettingEnum.BlackAndWhiteDocument,
                    DisplayName = LanguageHelper.CurrentPackage["Key_ImageSettings_Gray"]
                });

            this.SelectedImageSettingOptionModel = NavigationHelper.GetImageSettingOptionByKey(this.ImageSettingOptionModels, "Visualizer_ImageSetting");
        }

        /// <summary>
        /// Forwards the checkbox state and, when no audio device is listed yet, shows an
        /// auto-closing notice that audio is still initializing.
        /// </summary>
        private void OpenMicroForRecordChecked(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // Reads IsOpenMicroForRecord, so the binding must have set it before this runs; the
            // unchecked handler forwards the same property.
            visualizerNavigationViewModel.IsOpenMicroForVideoDesk = this.IsOpenMicroForRecord;

            // An empty AudioDeviceCollection covers both an unfinished InitAudios task and one
            // that found no microphone; the notice appears in either case.
            if (this.AudioDeviceCollection.Count <= 0)
                SoltaRix.Helpers.ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "Initializing audio, please wait!");

        }

        private void OpenMicroForRecordUnChecked(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // Same forwarding as the checked handler, without the audio notice.
            visualizerNavigationViewModel.IsOpenMicroForVideoDesk = this.IsOpenMicroForRecord;
        }

        /// <summary>
        /// Only persists the switch; the main view model is looked up but not used further, and
        /// when it is absent nothing is saved.
        /// </summary>
        private void OpenAutoWiFiAction(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            // False under the closed-meaning key means auto Wi-Fi is on.
            LastSettingHelper.WriteValue("Key_IsCloseAutoWiFiConnection:True", false);
        }

        private void CloseAutoWiFiAction(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            // True under the closed-meaning key means auto Wi-Fi is off.
            LastSettingHelper.WriteValue("Key_IsCloseAutoWiFiConnection:True", true);
        }

        /// <summary>
        /// Audio Changed.
        /// </summary>
        /// <param name="parameter">parameter.</param>
        private void AudioChanged(EventCommandParameter parameter)
        {
            // The chosen microphone goes to VideoManagerViewModel, not to the navigation view
            // model like the other settings.
            VideoManagerViewModel videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (videoManagerViewModel == null)
            {
                return;
            }
            videoManagerViewModel.CurrentAudioDevice = this.CurrentAudioDevice;
        }

        /// <summary>
        /// RecordCompressionChanged Command.
        /// </summary>
        /// <param name="parameter">parameter.</param>
        private void RecordCompressionChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // Forwards the recording compression, which may be null when the saved value matched
            // no option.
            visualizerNavigationViewModel.VisualizerParameter.CurRecordCompresstionModel = this.CurRecordCompresstionModel;
        }

        /// <summary>
        /// Video OutPutFormat Changed.
        /// </summary>
        /// <param name="parameter">parameter.</param>
        private void VideoOutPutFormatChanged(EventCommandParameter parameter)
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            VisualizerNavigationViewModel visualizerNavigationViewModel = mainViewModel.VisualMainViewModel.NavigationViewModel;
            // The video output choice lands in OutputFormatForVideo on VisualizerParameter.
            visualizerNavigationViewModel.VisualizerParameter.OutputFormatForVideo = this.CurVideoOutPutFormat;
        }

        /// <summary>
        /// MouseLeftButtonDown.
        /// </summary>
        /// <param name="parameter">parameter.</param>
        private void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            // Lets the dialog be dragged by the left button; the wrapped Parameter must be the
            // Window, and any other value is ignored.
            Window window = parameter.Parameter as Window;
            if (window != null)
            {
                window.DragMove();
            }
        }

        /// <summary>
        /// Close.
        /// </summary>
        /// <param name="e">parameter.</param>
        private void Close(object e)
        {
            // Expects the dialog's Window as the command parameter.
            Window window = e as Window;
            window.Close();
        }

        /// <summary>
        /// Switch Language .
        /// </summary>
        /// <param name="parameter">parameter.</param>
        private void SwitchLanguage(EventCommandParameter parameter)
        {
            // Only a null collection is rejected; LanguageIndex must be in range for the indexer
            // below.
            if (this.LanguageCollection == null)
            {
                return;
            }

            string key = this.LanguageCollection[this.LanguageIndex].Key;
            // Loads the chosen package first, then updates IsChecked flags and stores the key in
            // the static languageKey, which LoadLanguage in later instances reuses.
            LanguageHelper.LoadLanguage(key);
            foreach (LanguageItemModel item in this.LanguageCollection.Where(e => !e.Key.Equals(key)))
            {
                item.IsChecked = false;
            }

            // The key was read from this same list, so the lookup finds at least that item.
            this.LanguageCollection.Where(e => e.Key.Equals(key)).FirstOrDefault().IsChecked = true;

            languageKey = key;
        }

        /// <summary>
        /// Load language package.
        /// </summary>
        private void LoadLanguage()
        {
            // Reads the language cache off the UI thread, and only on the first load across all
            // instances, because isLoadedLanguge is static.
            Task.Factory.StartNew(() =>
            {
                if (!isLoadedLanguge)
                {
                    LanguageHelper.ReadCache();
                }

                // The UI part runs through a blocking Dispatcher.Invoke, since bound collections
                // and properties are updated on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ILanguageFilter languageFilter = IocContainer.Resolve<ILanguageFilter>();
                    this.LanguageCollection = new ObservableCollection<LanguageItemModel>(languageFilter.GetLanguageCollection(true));
                    string key = string.Empty;
                    // The first load takes the key from saved settings and caches it in
                    // languageKey; later loads reuse the cached key, which SwitchLanguage may have
                    // changed.
                    if (!isLoadedLanguge)
                    {
                        key = LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey");
                        languageKey = key;
                    }
                    else
                    {
                        key = languageKey;
                    }

                    // A key missing from the filtered list falls back to the en-us entry, so
                    // LanguageIndex then points at that item.
                    LanguageItemModel findLanguage = this.LanguageCollection.Where(args => args.Key == key).FirstOrDefault();
                    if (findLanguage != null)
                    {
                        findLanguage.IsChecked = true;
                    }
                    else
                    {
                        findLanguage = this.LanguageCollection.Where(args => args.Key == "en-us").FirstOrDefault();
                    }

                    // Covers the fallback case; for a found key this repeats the earlier
                    // assignment.
                    findLanguage.IsChecked = true;
                    this.LanguageIndex = this.LanguageCollection.IndexOf(findLanguage);
                    this.IsLanguageEnabled = true;
                    // Set last, so the first-load branches above run only until one load has
                    // completed.
                    isLoadedLanguge = true;
                }));
            });
        }

        /// <summary>
        /// Load DeviceInfo.
        /// </summary>
        private void LoadDeviceInfo()
        {
            // Rebuilds Devices from scratch on each load, dropping entries for devices no longer
            // listed.
            this.Devices.Clear();
            ObservableCollection<MainDevice> devicesModel = DeviceListOps.Instance.DeviceList;
            if (devicesModel != null && devicesModel.Count > 0)
            {
                for (int i = 0; i < devicesModel.Count; i++)
                {
                    // IsConnected and IsWifiDevice come from the app-wide connection state, not
                    // from the device, so all entries share them; DeviceModelText is the enum
                    // name, such as AP.
                    SetDeviceModel model = new SetDeviceModel()
                    {
                        Num = i,
                        DeviceName = devicesModel[i].CurrentDevice.DeviceName,
                        DeviceId = devicesModel[i].CurrentDevice.CameraModel,
                        IsConnected = ((App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA) == true) ? true : false,
                        MacAddress = devicesModel[i].CurrentDevice.MacAddess,
                        IsWifiDevice = ((App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA) == true) ? true : false,
                        DeviceModelText=App.DevieStateEnum.ToString(),
                    };

                    // The SDK returns pointers to ANSI strings for the device's Key; a zero
                    // pointer leaves Ip unset, and a zero MAC pointer keeps the MacAddess value
                    // copied above.
                    IntPtr ptrIp = CamSDKHelper.camGetDevIpAddress(devicesModel[i].CurrentDevice.Key);
                    if (ptrIp != IntPtr.Zero)
                    {
                        model.Ip = Marshal.PtrToStringAnsi(ptrIp);
                        LogHelper.LogInfo("wifi device ip:" + model.Ip);
                    }

                    IntPtr ptr = CamSDKHelper.camGetDevMacAddress(devicesModel[i].CurrentDevice.Key);
                    if (ptr != IntPtr.Zero)
                    {
                        model.MacAddress = Marshal.PtrToStringAnsi(ptr);
                        LogHelper.LogInfo("wifi device mac:" + model.MacAddress);
                    }

                    this.Devices.Add(model);
                }

                // The device with Key 0 feeds the detail panel, with the first list entry as
                // fallback.
                MainDevice first = devicesModel.FirstOrDefault(o => o.CurrentDevice.Key == 0);

                if (first == null)
                {
                    first = devicesModel.FirstOrDefault();
                }

                if (first == null)
                {
                    return;
                }

                DeviceModel deviceMode = first.CurrentDevice;

                this.CurRunDevice = new SetDeviceModel();
                this.CurRunDevice.DeviceName = deviceMode.DeviceName;
                this.CurRunDevice.SerialNumber = deviceMode.SN;
                this.CurRunDevice.DeviceId = deviceMode.CameraModel;
                // The first entry of ResolutionCollection is taken as the maximum resolution, or
                // null when the collection is empty.
                if (first.ResolutionCollection.FirstOrDefault() == null)
                    this.CurRunDevice.MaxResolution = null;
                else
                    this.CurRunDevice.MaxResolution = first.ResolutionCollection.FirstOrDefault().Description;
                this.CurRunDevice.FirmwareVer = deviceMode.FirmwareVersion;
                // Advanced settings appear only for AP or STA connections.
                if (App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA)
                    this.AdvanceSettingVisible = Visibility.Visible;
                else
                    this.AdvanceSettingVisible = Visibility.Collapsed;
            }
            else
            {
                // With no devices the entry is hidden, and CurRunDevice keeps whatever a previous
                // load set.
                this.AdvanceSettingVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Load FolderPath.
        /// </summary>
        private void LoadFolderPath()
        {
            CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            if (mainViewModel == null)
            {
                return;
            }

            // Copies the shared current folder into the dialog; returns without change when no
            // main view model exists.
            this.FolderPath = mainViewModel.VisualMainViewModel.NavigationViewModel.FolderParameter.CurrentFolderPath;
        }

        /// <summary>
        /// Also called by Loaded; it shows the microphone box for USB connections and locks the
        /// video quality choice based on the current device.
        /// </summary>
        public void LoadUI()
        {
            if (App.DevieStateEnum == DevieStateEnum.USB)
                this.MicroBoxVisible = Visibility.Visible;
            else
                this.MicroBoxVisible = Visibility.Collapsed;


            // Prefers DeviceListOps' current selection and asks the visualizer view model only
            // when none is set and devices exist.
            MainDevice tmp = DeviceListOps.Instance.CurSelectedDevice;

            if (tmp == null && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
            {
                tmp = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel
                    .GetSelectedDev();
            }

            // No device, or a device offering H.264 in any letter case, disables quality; a device
            // listing only MJPG and YUY2 formats would enable it.
            if (tmp == null || tmp.VideoFormatCollection.Any(o => o.FormatName.ToUpper() == "H.264"))
                this.VideoQualityDisable = true;
            else
                this.VideoQualityDisable = false;
        }

        /// <summary>
        /// Loaded.
        /// </summary>
        /// <param name="parameter">parameter.</param>
        public void Loaded(object parameter)
        {
            // The four steps run in order inside one try; an exception in one skips the rest and
            // only its message is logged.
            try
            {
                this.LoadDeviceInfo();
                this.LoadFolderPath();
                this.InitAerial();
                this.LoadUI();
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Broswer Captured Image Folder.
        /// </summary>
        private void BroswerFolder(object e)
        {
            // Uses the Windows Forms folder dialog; only an OK result changes anything.
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();
            fileDialog.ShowNewFolderButton = true;
            DialogResult result = fileDialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string filePath = fileDialog.SelectedPath;
                // FolderPath updates even without a main view model; the shared folder parameter
                // and the folder-changed event are updated only when one exists.
                this.FolderPath = filePath;
                CommonMainViewModel mainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
                if (mainViewModel == null)
                {
                    return;
                }

                mainViewModel.VisualMainViewModel.NavigationViewModel.FolderParameter.CurrentFolderPath = filePath;
                // Published after the shared parameter is set, so subscribers reading
                // CurrentFolderPath see the new path.
                EventAggregator<VSetFolderChangedEventArg>.Instance.Publish(
        this,
        new VSetFolderChangedEventArg() { FolderPath = filePath });

            }
        }

        /// <summary>
        /// to initailizedOutput Format.
        /// </summary>
        private void InitailizedOutputFormat()
        {
            // Builds the photo list from the software model's configured formats, then resolves
            // the saved selection by key.
            this.OutputFormatOptionModels = ContextMenuHelper
                .GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForVisualizer);
            this.OutputFormat = NavigationHelper.GetOutputOptionByKey(this.OutputFormatOptionModels, "Visualizer_OutPut");

            this.OutputFormatOptionModelsForVideo = ContextMenuHelper
                .GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForVisualizerVideo);
            // Video and SM selections both come from the video list, each resolved with its own
            // saved key.
            this.CurVideoOutPutFormat = NavigationHelper.GetOutputOptionByKey(this.OutputFormatOptionModelsForVideo, "Visualizer_OutputVideo");
            this.CurSMOutPutFormat = NavigationHelper.GetOutputOptionByKey(this.OutputFormatOptionModelsForVideo, "Visualizer_StopMotion_Output");
        }

        /// <summary>
        /// Init Audios.
        /// </summary>
        public void InitAudios()
        {
            // If the global microphone list is empty, the recorder is initialized and microphones
            // enumerated on a background task and the list is filled on the UI thread; otherwise
            // the existing names are copied at once.
            if (VRecordHelper.g_vectorAudioMDeviceList.Count <= 0)
            {
                Task.Factory.StartNew(() =>
                {
                        LogHelper.LogInfo("Init audio devices");
                        // Init runs before GetAllMicrophoneName in the same task; the continuation
                        // runs once the task ends, including when it faulted.
                        VRecordHelper.Instance.Init();
                        VRecordHelper.Instance.GetAllMicrophoneName();
                    
                }).ContinueWith(r=> {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        VideoManagerViewModel videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
                        // Devices are added only when a VideoManagerViewModel exists and names
                        // were found, while IsOpenMicroForRecord is set to true in every case.
                        if (videoManagerViewModel != null)
                        {
                            if (VRecordHelper.g_vectorAudioMDeviceList.Count > 0)
                            {
                                foreach (string item in VRecordHelper.g_vectorAudioMDeviceList)
                                {
                                    // Each name becomes an AudioDeviceModel with only DisplayName
                                    // set.
                                    this.AudioDeviceCollection.Add(new AudioDeviceModel()
                                    {
                                        DisplayName = item
                                    });
                                }

                                this.CurrentAudioDevice = this.AudioDeviceCollection.FirstOrDefault();
                            }
                        }

                        this.IsOpenMicroForRecord = true;
                    }));
                });
            }
            else
            {
                // Cleared before refilling, so repeated calls on this path do not duplicate
                // entries.
                this.AudioDeviceCollection.Clear();
                foreach (string item in VRecordHelper.g_vectorAudioMDeviceList)
                {
                    this.AudioDeviceCollection.Add(new AudioDeviceModel()
                    {
                        DisplayName = item
                    });
                }

                // The global list was non-empty on this path, so the first device is not null
                // here.
                this.CurrentAudioDevice = this.AudioDeviceCollection.FirstOrDefault();
                this.IsOpenMicroForRecord = true;
            }
        }
        #endregion
    }
}
