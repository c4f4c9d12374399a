using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.FolderPanel;
using SoltaRix.Helpers;
using SoltaRix.Models.FolderView;
using SoltaRix.Models.VisualizerPanel;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Visualizer;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Stop motion in the visualizer: the frames taken go to FileDirectory and into the frame
    /// list, the last one is shown under the camera, and the frames are exported as a video.
    /// </summary>
    public class StopMotionViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// The folder the frames are saved in until they are exported.
        /// </summary>
        public static readonly string FileDirectory = Path.Combine(Path.GetTempPath(), "SoltaRix", "StopMotion");

        private Visibility visible = Visibility.Collapsed;
        private double imageWidth;
        private double imageHeight;
        private Stretch backImageStretch = Stretch.Uniform;
        private string backImagePath;
        private int shotCount;
        private int frameRate = 10;
        private HorFileListViewModel fileListViewModel = new HorFileListViewModel();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Whether stop motion is shown.
        /// </summary>
        public Visibility Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                RaisePropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Width of the frame area.
        /// </summary>
        public double ImageWidth
        {
            get { return imageWidth; }
            set
            {
                imageWidth = value;
                RaisePropertyChanged("ImageWidth");
            }
        }

        /// <summary>
        /// Height of the frame area.
        /// </summary>
        public double ImageHeight
        {
            get { return imageHeight; }
            set
            {
                imageHeight = value;
                RaisePropertyChanged("ImageHeight");
            }
        }

        /// <summary>
        /// How the last frame fills the area.
        /// </summary>
        public Stretch BackImageStretch
        {
            get { return backImageStretch; }
            set
            {
                backImageStretch = value;
                RaisePropertyChanged("BackImageStretch");
            }
        }

        /// <summary>
        /// The last frame, shown faintly under the camera to line up the next one.
        /// </summary>
        public string BackImagePath
        {
            get { return backImagePath; }
            set
            {
                backImagePath = value;
                RaisePropertyChanged("BackImagePath");
            }
        }

        /// <summary>
        /// Frames taken so far.
        /// </summary>
        public int ShotCount
        {
            get { return shotCount; }
            set
            {
                shotCount = value;
                RaisePropertyChanged("ShotCount");
            }
        }

        /// <summary>
        /// Frames a second of the exported video.
        /// </summary>
        public int FrameRate
        {
            get { return frameRate; }
            set
            {
                frameRate = value;
                RaisePropertyChanged("FrameRate");
            }
        }

        /// <summary>
        /// The frames taken.
        /// </summary>
        public HorFileListViewModel FileListViewModel
        {
            get { return fileListViewModel; }
            set
            {
                fileListViewModel = value;
                RaisePropertyChanged("FileListViewModel");
            }
        }

        public ICommand ExportCommand { get; set; }

        public ICommand ClearCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            ExportCommand = new DelegateCommand<EventCommandParameter>(Export);
            ClearCommand = new DelegateCommand<EventCommandParameter>(p => ClearStopMotionTempFiles());
            EventAggregator<SMShotCountChangedEventArg>.Instance.Event += SMShotCountChanged;
            EventAggregator<SMIndexChangedEventArg>.Instance.Event += SMIndexChanged;
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// Type 0: a frame was saved; it joins the frame list and becomes the guide picture.
        /// Type 1: frames were deleted from the list; AllCount are left.
        /// </summary>
        private void SMShotCountChanged(object sender, SMShotCountChangedEventArg e)
        {
            ApplicationHelper.Invoke(() =>
            {
                if (e.Type == 0)
                {
                    FileListViewModel.AddItem(e.ImgPath);
                    BackImagePath = e.ImgPath;
                    ShotCount = FileListViewModel.FileCollection.Count;
                }
                else
                {
                    ShotCount = e.AllCount;
                    BackImagePath = e.AllCount > 0 && FileListViewModel.CurrentFile != null ? FileListViewModel.CurrentFile.Path : null;
                }
            });
        }

        /// <summary>
        /// The frame chosen in the list becomes the guide picture.
        /// </summary>
        private void SMIndexChanged(object sender, SMIndexChangedEventArg e)
        {
            BackImagePath = e.CurrentImagePath;
        }

        /// <summary>
        /// Empties the frame list and deletes the frames of the last session.
        /// </summary>
        public void ClearStopMotionTempFiles()
        {
            FileListViewModel.FileCollection.Clear();
            BackImagePath = null;
            ShotCount = 0;
            try
            {
                if (Directory.Exists(FileDirectory))
                {
                    foreach (string file in Directory.GetFiles(FileDirectory))
                        File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Makes a video of the frames, in list order, in the visualizer page's folder: the video
        /// joins the folder list, or the user is warned when no file was written.
        /// </summary>
        private void Export(EventCommandParameter parameter)
        {
            var frames = FileListViewModel.FileCollection.Select(o => o.Path).Where(File.Exists).ToList();
            if (frames.Count == 0)
                return;
            VisualizerNavigationViewModel navigation = ViewModelLocator.GetInstance().VisualizerNavigationViewModel;
            VisualizerParameterModel settings = navigation.VisualizerParameter;
            VisualizerNavigationViewModelService.ExportStopMotion(navigation.FolderParameter.CurrentFolderPath, settings.PrefixForSM, settings.NameFormatForSM.NameFormatMode,
                settings.StopMotionOutputFormat == null ? OutputFormatEnum.MP4 : settings.StopMotionOutputFormat.OutputFormatMode,
                settings.CurSMCompression == null ? CompressionEnum.Standard : settings.CurSMCompression.CompressionType, frames, FrameRate, path =>
            {
                if (!File.Exists(path))
                {
                    ShowDialogHelper.ShowAutoCloseWindow(string.Empty, LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_StopMotion_ExportFailedTip"]);
                    return;
                }
                FolderAddItemEventArg addItem = new FolderAddItemEventArg(null);
                addItem.InitalizationWhenExistFile(path, false);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, addItem);
            });
        }

        #endregion Methods
    }
}
