/*
 * Fills the video page's option lists from the saved "Video_" settings and runs one recording at a
 * time across all pages. The static recordingVm and recordingPath hold that recording: Start sets
 * them only after VRecordHelper has started, StopVideo clears them in its finally block, and
 * CanVideo and CanStopVideo use them to enable the commands. While recording, a BackgroundWorker
 * polls the elapsed time and microphone level and posts them to the page until StopVideo sets
 * WorkerCalcel. FolderTooSmall stops the recording from an event, and WriteLastSetting saves the
 * choices under the keys the Initialized methods read back.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Record;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.ViewModels.NavigationBar;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// Static handlers of the video page: records the main camera (with the sub camera inset when
    /// it is open) and the chosen microphone into the page folder.
    /// </summary>
    public class VideoNavigationViewModelService
    {
        #region Fields

        /// <summary>
        /// The choices the video page offers, as enum names in display order.
        /// </summary>
        private const string ImageSettingCollection = "FullColor,BlackAndWhiteDocument";
        /// <summary>
        /// Same comma-separated form as ImageSettingCollection; with a single entry, MP4 is the
        /// only output offered.
        /// </summary>
        private const string OutputFormatCollection = "MP4";

        /// <summary>
        /// Constant rate factor of the recording (lower is better quality, 23 is the encoder's
        /// usual balance of size and quality).
        /// </summary>
        private const int RecordQuality = 23;

        /// <summary>
        /// The page that records now, and the file it records to.
        /// </summary>
        private static VideoNavigationViewModel recordingVm = null;
        /// <summary>
        /// Static, so it is shared by every page: while recordingVm is non-null, no page can start,
        /// and only that page can stop.
        /// </summary>
        private static string recordingPath = null;

        #endregion

        #region Initialize

        /// <summary>
        /// Puts the page in video mode: no cropping, multiple scan, and manual cropping hidden from
        /// the toolbar.
        /// </summary>
        public static void InitializedModel(VideoNavigationViewModel videoVm)
        {
            videoVm.Navigation = NavigationEnum.Video;
            videoVm.InitModel();
            videoVm.NavigationParameter.ResolutionType = ResolutionTypeEnum.VideoCapture;
            videoVm.NavigationParameter.Cropping = new CroppingOptionModel() { CroppingMode = CroppingEnum.None };
            videoVm.NavigationParameter.Scan = new ScanOptionModel() { ScanMode = ScanEnum.Multiple };
            videoVm.ToolBarParameter.ManualCroppingVisibility = Visibility.Collapsed;
            videoVm.StartVideoVisibility = Visibility.Visible;

            // The microphones are listed by VideoManagerViewModel.InitAudio after the pages are
            // built, so the page takes them whenever that list is read again.
            InitializedAudio(videoVm);
            // The handler stays attached for the page's lifetime, so each change of the device
            // list rebuilds the page's options and picks the saved microphone again.
            videoVm.VideoManager.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "AudioDeviceCollection")
                    InitializedAudio(videoVm);
            };
        }

        /// <summary>
        /// The microphones to record from, with the one saved last time chosen.
        /// </summary>
        private static void InitializedAudio(VideoNavigationViewModel videoVm)
        {
            videoVm.AudioOptionModels = new ObservableCollection<BaseOptionModel>(videoVm.VideoManager.AudioDeviceCollection);
            string savedAudio = LastSettingHelper.ReadValue<string>("Video_Audio");
            // Falls back to the first device when the saved name is not listed; an empty list
            // leaves SelectAudio null, and Start then records with microphone -1.
            videoVm.SelectAudio = videoVm.AudioOptionModels.FirstOrDefault(s => s.DisplayName == savedAudio) ?? videoVm.AudioOptionModels.FirstOrDefault();
        }

        public static void InitailizedEffect(VideoNavigationViewModel videoVm)
        {
            videoVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(ImageSettingCollection);
            videoVm.NavigationParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(videoVm.ImageSettingOptionModels, "Video_Effect");
        }

        public static void InitailizedOutputFormat(VideoNavigationViewModel videoVm)
        {
            videoVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(OutputFormatCollection);
            videoVm.NavigationParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(videoVm.OutputFormatOptionModels, "Video_Output");
        }

        public static void InitailizedPrefix(VideoNavigationViewModel videoVm)
        {
            videoVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("Video_Prefix");
            // When no prefix has been saved, the default "Video_" is used.
            if (string.IsNullOrEmpty(videoVm.NavigationParameter.Prefix))
                videoVm.NavigationParameter.Prefix = "Video_";
        }

        public static void InitailizedNameFormat(VideoNavigationViewModel videoVm)
        {
            videoVm.NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
            videoVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" });
            videoVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" });
            // Start reads NameFormat.NameFormatMode without a null check, so this must have run
            // before a recording starts.
            videoVm.NavigationParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(videoVm.NameFormatOptionModels, "Video_Names");
        }

        #endregion

        #region Record

        public static void StartVideo(object obj)
        {
            VideoNavigationViewModel videoVm = obj as VideoNavigationViewModel;
            if (videoVm == null)
                return;
            // Records with the page's own navigation and parameters.
            Start(videoVm, videoVm.Navigation, videoVm.NavigationParameter);
        }

        public static bool CanVideo(object arg)
        {
            VideoNavigationViewModel videoVm = arg as VideoNavigationViewModel;
            // False while any page records or this page is still saving, so a second recording
            // cannot start before the first has stopped.
            return videoVm != null && recordingVm == null && !videoVm.IsBeingSaved && videoVm.CaptureButtonCanIsEnable();
        }

        public static bool CanStopVideo(object arg)
        {
            VideoNavigationViewModel videoVm = arg as VideoNavigationViewModel;
            // Only the page that holds the recording can stop it, and not while a stop is already
            // under way.
            return videoVm != null && recordingVm == videoVm && videoVm.IsCanStop && !videoVm.IsBeingSaved;
        }

        /// <summary>
        /// Records into the page folder, named with the given settings; a worker counts the time
        /// and reads the microphone level until the recording stops.
        /// </summary>
        public static void Start(VideoNavigationViewModel videoVm, NavigationEnum navigation, NavigationParameterModel navigationParameter)
        {
            // A call made while any recording runs is ignored, even when it bypasses CanVideo.
            if (recordingVm != null)
                return;
            try
            {
                // The prefix is checked with a limit of 30; on failure a warning is shown and
                // nothing starts.
                if (!PathHelper.Valid(navigationParameter.Prefix, 30))
                {
                    ShowDialogHelper.ShowValidWarn();
                    return;
                }
                string folder = videoVm.FolderParameter.CurrentFolderPath;
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                // With no output format chosen, MP4 is used.
                OutputFormatEnum outputFormat = navigationParameter.OutputFormat == null ? OutputFormatEnum.MP4 : navigationParameter.OutputFormat.OutputFormatMode;
                string extension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(outputFormat, false);
                string path = PathHelper.CreateFileFullPath(folder, navigationParameter.Prefix, navigationParameter.NameFormat.NameFormatMode, outputFormat, extension, false);

                List<BaseDevice> devices = new List<BaseDevice>() { videoVm.VideoManager.MainDeviceScene };
                // The sub camera joins only when it is both open on the toolbar and actually
                // opened as a device; the same flag also goes to StartMultiRecord.
                bool isRecordSubCamera = videoVm.ToolBarParameter.IsOpenSubCamera && videoVm.VideoManager.SubDevice.IsDeviceOpened;
                if (isRecordSubCamera)
                    devices.Add(videoVm.VideoManager.SubDevice);
                AudioDeviceModel audio = videoVm.SelectAudio as AudioDeviceModel;
                // -1 is passed when the selection is not an AudioDeviceModel, including when it is
                // null.
                int microphone = audio == null ? -1 : audio.Key;
                ResolutionModel resolution = videoVm.VideoManager.MainDeviceScene.CurrentResolution;

                // On a false return, no state has been changed yet, so the page stays idle and
                // Start can be tried again.
                if (!VRecordHelper.Instance.StartMultiRecord(devices, path, microphone, resolution.Width, resolution.Height, isRecordSubCamera, RecordQuality))
                {
                    LogHelper.LogInfo("video record could not start: " + path);
                    ShowDialogHelper.ShowWarnMessage();
                    return;
                }
                LogHelper.LogInfo("video record started: " + path);

                // Set only after a successful start, so a failed start never blocks other pages.
                recordingVm = videoVm;
                recordingPath = path;
                videoVm.IsTiming = true;
                videoVm.IsCanStop = true;
                videoVm.StartVideoVisibility = Visibility.Collapsed;
                videoVm.StopVideoVisibility = Visibility.Visible;
                videoVm.StartedUI = Visibility.Visible;
                videoVm.TimeSpan = TimeSpan.Zero;
                EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Publish(videoVm, new VideoRecordStatusChangedEventArg()
                {
                    IsBegin = true,
                    VideoRecordingPath = path
                });

                // Turned on before the worker starts calling GetMicrophoneVolumeLevel; StopVideo
                // turns it off.
                VRecordHelper.Instance.MonitorVolumeLevel(true);
                // Reset before the new worker starts, because the previous stop left it true and
                // the loop would otherwise end at once.
                videoVm.WorkerCalcel = false;
                videoVm.Worker = new BackgroundWorker();
                videoVm.Worker.DoWork += RecordWorker_DoWork;
                videoVm.Worker.RunWorkerAsync(videoVm);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Counts the recording time and reads the microphone level while the page records.
        /// </summary>
        private static void RecordWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            VideoNavigationViewModel videoVm = e.Argument as VideoNavigationViewModel;
            DateTime started = DateTime.Now;
            // StopVideo setting WorkerCalcel is the loop's only exit.
            while (!videoVm.WorkerCalcel)
            {
                TimeSpan elapsed = DateTime.Now - started;
                int volume = VRecordHelper.Instance.GetMicrophoneVolumeLevel();
                // elapsed and volume are captured in locals first, and the page's properties are
                // set through BeginInvoke rather than on the worker thread.
                ApplicationHelper.BeginInvoke(() =>
                {
                    // Days and fractions are dropped; for example, 1:02:03.7 elapsed shows as
                    // 01:02:03.
                    videoVm.TimeSpan = new TimeSpan(elapsed.Hours, elapsed.Minutes, elapsed.Seconds);
                    videoVm.Volume = volume;
                });
                // Gives about five updates a second.
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Stops the recording of the page, if it records, and shows the file in the folder.
        /// </summary>
        public static void StopVideo(object obj)
        {
            VideoNavigationViewModel videoVm = obj as VideoNavigationViewModel;
            if (videoVm == null || recordingVm != videoVm)
                return;
            // Taken before the finally block so the file check uses this recording's path.
            string path = recordingPath;
            // IsCanStop false and IsBeingSaved true make both CanStopVideo and CanVideo false
            // until the finally block restores them.
            videoVm.IsCanStop = false;
            videoVm.IsBeingSaved = true;
            // Set before the recorder stops, so the worker's loop ends on its next pass.
            videoVm.WorkerCalcel = true;
            try
            {
                VRecordHelper.Instance.MonitorVolumeLevel(false);
                VRecordHelper.Instance.StopMultiRecord();
                LogHelper.LogInfo("video record stopped: " + path);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // Runs even if stopping threw, so the page returns to idle and a new recording can
                // start.
                recordingVm = null;
                videoVm.IsTiming = false;
                videoVm.IsBeingSaved = false;
                videoVm.IsCanStop = true;
                videoVm.StartVideoVisibility = Visibility.Visible;
                videoVm.StopVideoVisibility = Visibility.Collapsed;
                videoVm.StartedUI = Visibility.Hidden;
                videoVm.Volume = 0;
                EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Publish(videoVm, new VideoRecordStatusChangedEventArg()
                {
                    IsBegin = false,
                    VideoRecordingPath = null
                });
                // The folder is told about the file only when it exists on disk.
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    FolderAddItemEventArg addItem = new FolderAddItemEventArg(null);
                    addItem.InitalizationWhenExistFile(path, false);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, addItem);
                }
                // Command states depend on static fields that raise no change notice, so WPF is
                // asked to query CanExecute again.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// The folder has no room left for a file: the recording going on is stopped.
        /// </summary>
        public static void FolderTooSmall(object sender, FolderTooSmallEventArg e)
        {
            // Takes the static field once, so the check and the stop use the same page; nothing
            // happens when no recording runs.
            VideoNavigationViewModel videoVm = recordingVm;
            if (videoVm == null)
                return;
            LogHelper.LogInfo("video record stopped, folder too small: " + e.Path);
            // StopVideo is handed to ApplicationHelper.Invoke, just as the worker hands its
            // updates to BeginInvoke.
            ApplicationHelper.Invoke(() => StopVideo(videoVm));
        }

        #endregion

        #region Write last setting

        /// <summary>
        /// Saves the video page's choices under the "Video_" keys its Initialized methods read.
        /// </summary>
        public static void WriteLastSetting()
        {
            // Looks up the video page among the main window's pages; if none exists, nothing is
            // written.
            VideoNavigationViewModel videoVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.NavigationViewModels
                .FirstOrDefault(s => s.Navigation == NavigationEnum.Video) as VideoNavigationViewModel;
            if (videoVm == null)
                return;
            // ImageSetting, OutputFormat and NameFormat are read without null checks, so the
            // Initialized methods must have set them.
            LastSettingHelper.WriteValue("Video_Effect", videoVm.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Video_Output", videoVm.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Video_Prefix", videoVm.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("Video_Names", videoVm.NavigationParameter.NameFormat.NameFormatMode);
            // With no microphone selected, the microphone saved earlier is kept.
            if (videoVm.SelectAudio != null)
                LastSettingHelper.WriteValue("Video_Audio", videoVm.SelectAudio.DisplayName);
            LastSettingHelper.WriteValue("Video_Path", videoVm.FolderParameter.CurrentFolderPath);
            // Watermark and sub camera settings are saved under the same "Video_" prefix.
            videoVm.WriteWatermarkAndSubCamera("Video_");
        }

        #endregion
    }
}
