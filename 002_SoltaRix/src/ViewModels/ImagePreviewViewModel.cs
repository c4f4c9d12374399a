using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.OCR;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.ViewModels.Services;
using SoltaRix.OCR.ViewModels.SubViewModels;
using SoltaRix.ViewModels.FolderViewModelEx;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The picture pane of the OCR window: it shows the list's current picture and follows the
    /// tool bar (turn, zoom, own size or fit, area recognition and manual cropping, both drawn as
    /// a frame over the picture); its tools are locked while the window is busy.
    /// </summary>
    public class ImagePreviewViewModel : BaseViewModel
    {
        #region Fields

        private bool toolBtnsIsEnable = true;
        private bool defaultImageEnable = true;
        private OCRFolderPreviewModel currentFile;
        private string imagePath;
        private double scale = 1;
        private ViewMode viewMode = ViewMode.Original;
        private bool isRectRecog;
        private bool isManualCropping;
        private string outputPath;
        private Rect frame;
        private Rect frameArea = Rect.Empty;
        private Point frameStart;
        private bool isDrawingFrame;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Whether the pane's tool buttons can be used.
        /// </summary>
        public bool ToolBtnsIsEnable
        {
            get { return toolBtnsIsEnable; }
            set
            {
                toolBtnsIsEnable = value;
                RaisePropertyChanged("ToolBtnsIsEnable");
            }
        }

        /// <summary>
        /// Whether the picture shown when none is chosen can be used.
        /// </summary>
        public bool DefaultImageEnable
        {
            get { return defaultImageEnable; }
            set
            {
                defaultImageEnable = value;
                RaisePropertyChanged("DefaultImageEnable");
            }
        }

        /// <summary>
        /// The picture shown: the list's current picture; null when none (or no picture) is chosen.
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Zoom of the picture (1 shows it fitted, or at its own size).
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                RaisePropertyChanged("Scale");
            }
        }

        /// <summary>
        /// Original shows the picture at its own size; otherwise it is fitted to the pane.
        /// </summary>
        public ViewMode ViewMode
        {
            get { return viewMode; }
            set
            {
                viewMode = value;
                RaisePropertyChanged("ViewMode");
            }
        }

        /// <summary>
        /// Area recognition: the export recognises the frame drawn on the picture.
        /// </summary>
        public bool IsRectRecog
        {
            get { return isRectRecog; }
            set
            {
                isRectRecog = value;
                RaisePropertyChanged("IsRectRecog");
            }
        }

        /// <summary>
        /// Manual cropping: the frame drawn on the picture is cut out into a new picture.
        /// </summary>
        public bool IsManualCropping
        {
            get { return isManualCropping; }
            set
            {
                isManualCropping = value;
                RaisePropertyChanged("IsManualCropping");
            }
        }

        /// <summary>
        /// The frame drawn over the picture, in the pane's units.
        /// </summary>
        public Rect Frame
        {
            get { return frame; }
            set
            {
                frame = value;
                RaisePropertyChanged("Frame");
            }
        }

        /// <summary>
        /// Mouse on the picture (the parameter's sender is the picture): start, move and end of a
        /// frame.
        /// </summary>
        public ICommand FrameStartCommand { get; set; }
        public ICommand FrameMoveCommand { get; set; }
        public ICommand FrameEndCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            FrameStartCommand = new DelegateCommand<EventCommandParameter>(p =>
            {
                if (BeginFrame(((MouseEventArgs)p.EventArgs).GetPosition((IInputElement)p.Sender)))
                    ((UIElement)p.Sender).CaptureMouse();
            });
            FrameMoveCommand = new DelegateCommand<EventCommandParameter>(p => DragFrame(((MouseEventArgs)p.EventArgs).GetPosition((IInputElement)p.Sender)));
            FrameEndCommand = new DelegateCommand<EventCommandParameter>(p =>
            {
                FrameworkElement picture = (FrameworkElement)p.Sender;
                picture.ReleaseMouseCapture();
                if (EndFrame(((MouseEventArgs)p.EventArgs).GetPosition(picture), new Size(picture.ActualWidth, picture.ActualHeight)) && IsManualCropping)
                    Crop();
            });

            // The list's events.
            EventAggregator<OCRFolderSelectedChangedEventArg>.Instance.Event += (s, e) => Show(e.CurrentFile);
            EventAggregator<OCRSelectFolderPreviewChangedEventArg>.Instance.Event += (s, e) => Show(null);
            EventAggregator<OCRFolderRefresh>.Instance.Event += (s, e) => Show(currentFile != null && File.Exists(currentFile.Path) ? currentFile : null);
            EventAggregator<OCROutputPathChangedEventArg>.Instance.Event += (s, e) => outputPath = e.CurrentPath;
            // The tool bar's events.
            EventAggregator<OCRRotateEventArg>.Instance.Event += (s, e) => Rotate(e);
            EventAggregator<OCRZoomEventArg>.Instance.Event += (s, e) => Scale = e.IsEnlarge ? Scale * 1.25 : Scale / 1.25;
            EventAggregator<OCROriginalEventArg>.Instance.Event += (s, e) =>
            {
                ViewMode = e.ViewMode;
                Scale = 1;
            };
            EventAggregator<OCRRectRecogCheckedEventArg>.Instance.Event += (s, e) =>
            {
                // Checking it unchecks manual cropping on the tool bar, which publishes nothing.
                IsRectRecog = e.IsChecked;
                if (e.IsChecked)
                    IsManualCropping = false;
                ClearFrame();
            };
            EventAggregator<OCRManualCroppingEventArg>.Instance.Event += (s, e) =>
            {
                IsManualCropping = e.IsManualCropping;
                ClearFrame();
            };
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// Shows file when it is a picture; null shows nothing.
        /// </summary>
        private void Show(OCRFolderPreviewModel file)
        {
            currentFile = file;
            ImagePath = file != null && file.IsImage ? file.Path : null;
            ClearFrame();
        }

        /// <summary>
        /// Turns the shown picture into the event's DestPath. The list's item takes the turned copy,
        /// so the export and the full screen show the page as turned; its file stays as it was.
        /// </summary>
        private void Rotate(OCRRotateEventArg e)
        {
            if (ImagePath == null || !ImageProcessHelper.ToolBar_Rotate(ImagePath, e.DestPath, e.Rotate))
                return;
            currentFile.Path = e.DestPath;
            Show(currentFile);
        }

        private void ClearFrame()
        {
            isDrawingFrame = false;
            Frame = new Rect();
            frameArea = Rect.Empty;
        }

        /// <summary>
        /// Starts a frame at point (on the shown picture) while area recognition or manual
        /// cropping is on. True when it started.
        /// </summary>
        private bool BeginFrame(Point point)
        {
            if (ImagePath == null || !(IsRectRecog || IsManualCropping))
                return false;
            ClearFrame();
            frameStart = point;
            isDrawingFrame = true;
            return true;
        }

        private void DragFrame(Point point)
        {
            if (isDrawingFrame)
                Frame = new Rect(frameStart, point);
        }

        /// <summary>
        /// Ends the frame at point on the picture shown at size; the frame is kept as parts of the
        /// picture's width and height. True when a frame was drawn.
        /// </summary>
        private bool EndFrame(Point point, Size size)
        {
            if (!isDrawingFrame || size.Width <= 0 || size.Height <= 0)
                return false;
            isDrawingFrame = false;
            Frame = new Rect(frameStart, point);
            frameArea = new Rect(Frame.X / size.Width, Frame.Y / size.Height, Frame.Width / size.Width, Frame.Height / size.Height);
            frameArea.Intersect(new Rect(0, 0, 1, 1));
            return true;
        }

        /// <summary>
        /// Cuts the frame out of the shown picture into a new picture in the output folder, which
        /// joins the list as its current picture.
        /// </summary>
        private void Crop()
        {
            OCRFolderViewModel list = ViewModelLocator.GetInstance().OCRFolderViewModel;
            string path = PathHelper.CreateNewNameIsExistSameFileName(Path.Combine(outputPath ?? list.CurrentPath, currentFile.Name));
            if (frameArea.IsEmpty || !ImageProcessHelper.ToolBar_Cut(ImagePath, path, frameArea))
                return;
            OCRFolderPreviewModel cut = new OCRFolderPreviewModel { Path = path, Name = Path.GetFileName(path) };
            list.FileCollection.Add(cut);
            OCRFolderViewModelService.UnSelectAll(list);
            cut.IsSelected = true;
            list.CurrentFile = cut;
        }

        /// <summary>
        /// While area recognition is on and a frame is drawn, the frame cut out of the shown
        /// picture into a temp picture, for the export to recognise; otherwise null.
        /// </summary>
        public string CutArea()
        {
            if (!IsRectRecog || ImagePath == null || frameArea.IsEmpty)
                return null;
            string path = OCRPathHelper.GetTempPath();
            return ImageProcessHelper.ToolBar_Cut(ImagePath, path, frameArea) ? path : null;
        }

        #endregion Methods
    }
}
