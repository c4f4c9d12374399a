using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.Models.Visualizer
{
    /// <summary>
    /// The overview (aerial view) of the preview: the whole frame, where the shown part lies in
    /// it, and flags that tell the overview what changed since it last read them.
    /// </summary>
    public class AerialModel : ObservableObject
    {
        /// <summary>
        /// Whether the overview is switched off in the settings; one switch for every preview.
        /// </summary>
        public static bool IsDisableAerial { get; set; }

        private Visibility aerialVisible;

        public Visibility AerialVisible
        {
            get { return aerialVisible; }
            set
            {
                aerialVisible = value;
                RaisePropertyChanged("AerialVisible");
            }
        }

        private ImageSource frameSource;

        /// <summary>
        /// The whole frame.
        /// </summary>
        public ImageSource FrameSource
        {
            get { return frameSource; }
            set
            {
                frameSource = value;
                RaisePropertyChanged("FrameSource");
            }
        }

        private int devKey;

        /// <summary>
        /// Device the frame comes from.
        /// </summary>
        public int DevKey
        {
            get { return devKey; }
            set
            {
                devKey = value;
                RaisePropertyChanged("DevKey");
            }
        }

        private double mainOriginalWidth;

        /// <summary>
        /// Size of the frame when the overview was set up.
        /// </summary>
        public double MainOriginalWidth
        {
            get { return mainOriginalWidth; }
            set
            {
                mainOriginalWidth = value;
                RaisePropertyChanged("MainOriginalWidth");
            }
        }

        private double mainOriginalHeight;

        public double MainOriginalHeight
        {
            get { return mainOriginalHeight; }
            set
            {
                mainOriginalHeight = value;
                RaisePropertyChanged("MainOriginalHeight");
            }
        }

        private double deltaOriginalScaleX;

        /// <summary>
        /// Change of the frame size since then.
        /// </summary>
        public double DeltaOriginalScaleX
        {
            get { return deltaOriginalScaleX; }
            set
            {
                deltaOriginalScaleX = value;
                RaisePropertyChanged("DeltaOriginalScaleX");
            }
        }

        private double deltaOriginalScaleY;

        public double DeltaOriginalScaleY
        {
            get { return deltaOriginalScaleY; }
            set
            {
                deltaOriginalScaleY = value;
                RaisePropertyChanged("DeltaOriginalScaleY");
            }
        }

        private bool isOriginalSizeChanged;

        public bool IsOriginalSizeChanged
        {
            get { return isOriginalSizeChanged; }
            set
            {
                isOriginalSizeChanged = value;
                RaisePropertyChanged("IsOriginalSizeChanged");
            }
        }

        private double aerialBorderWidth;

        /// <summary>
        /// Size of the overview.
        /// </summary>
        public double AerialBorderWidth
        {
            get { return aerialBorderWidth; }
            set
            {
                aerialBorderWidth = value;
                RaisePropertyChanged("AerialBorderWidth");
            }
        }

        private double aerialBorderHeight;

        public double AerialBorderHeight
        {
            get { return aerialBorderHeight; }
            set
            {
                aerialBorderHeight = value;
                RaisePropertyChanged("AerialBorderHeight");
            }
        }

        private double scale;

        /// <summary>
        /// Part of the frame shown (1 / zoom).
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

        private bool isScaleChanged;

        public bool IsScaleChanged
        {
            get { return isScaleChanged; }
            set
            {
                isScaleChanged = value;
                RaisePropertyChanged("IsScaleChanged");
            }
        }

        private double deltaOffsetX;

        /// <summary>
        /// Pan of the shown part.
        /// </summary>
        public double DeltaOffsetX
        {
            get { return deltaOffsetX; }
            set
            {
                deltaOffsetX = value;
                RaisePropertyChanged("DeltaOffsetX");
            }
        }

        private double deltaOffsetY;

        public double DeltaOffsetY
        {
            get { return deltaOffsetY; }
            set
            {
                deltaOffsetY = value;
                RaisePropertyChanged("DeltaOffsetY");
            }
        }

        private bool isOffsetChanged;

        public bool IsOffsetChanged
        {
            get { return isOffsetChanged; }
            set
            {
                isOffsetChanged = value;
                RaisePropertyChanged("IsOffsetChanged");
            }
        }

        private int angle;

        /// <summary>
        /// Rotation of the frame in degrees.
        /// </summary>
        public int Angle
        {
            get { return angle; }
            set
            {
                angle = value;
                RaisePropertyChanged("Angle");
            }
        }

        private double imageScaleX = 1;

        /// <summary>
        /// -1 mirrors the frame.
        /// </summary>
        public double ImageScaleX
        {
            get { return imageScaleX; }
            set
            {
                imageScaleX = value;
                RaisePropertyChanged("ImageScaleX");
            }
        }

        private double imageScaleY = 1;

        /// <summary>
        /// -1 flips the frame.
        /// </summary>
        public double ImageScaleY
        {
            get { return imageScaleY; }
            set
            {
                imageScaleY = value;
                RaisePropertyChanged("ImageScaleY");
            }
        }

        private bool isResetLoaltion;

        /// <summary>
        /// Set when the shown part goes back to the whole frame.
        /// </summary>
        public bool IsResetLoaltion
        {
            get { return isResetLoaltion; }
            set
            {
                isResetLoaltion = value;
                RaisePropertyChanged("IsResetLoaltion");
            }
        }
    }
}
