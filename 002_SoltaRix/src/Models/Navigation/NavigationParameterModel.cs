/*
 * Holds, per navigation, the option objects and plain settings that capture code reads and the
 * view binds to. Each option member is an object of its own: a binding to a path such as
 * Cropping.CroppingMode hears changes made inside that object, while assigning a new object to
 * Cropping raises the Cropping notice here. Every setter raises its notice on each assignment,
 * with no check for an equal value. Members other than the eight option objects start at their
 * type defaults: null for the language and the strings, false for the flags, zero for the numbers
 * and enums.
 */
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// The options of a navigation that a capture uses: cropping, output, naming, image
    /// effect, scan and timing choices and the check boxes beside them. The option members start
    /// with an empty option so a navigation that has no list for one still has a mode to set.
    /// </summary>
    public class NavigationParameterModel : ObservableObject
    {
        /// <summary>
        /// Each instance gets a fresh entry of its own, so two parameter models never share a
        /// cropping object by default; the setter also takes null, after which reading
        /// Cropping.CroppingMode would throw.
        /// </summary>
        private CroppingOptionModel cropping = new CroppingOptionModel();

        public CroppingOptionModel Cropping
        {
            get { return cropping; }
            set
            {
                cropping = value;
                RaisePropertyChanged("Cropping");
            }
        }

        /// <summary>
        /// The default entry has Key 0, IsSplitLine false and the zero OutputFormatEnum value, so
        /// it is not a separator.
        /// </summary>
        private OutputFormatOptionModel outputFormat = new OutputFormatOptionModel();

        public OutputFormatOptionModel OutputFormat
        {
            get { return outputFormat; }
            set
            {
                outputFormat = value;
                RaisePropertyChanged("OutputFormat");
            }
        }

        /// <summary>
        /// The default entry is Visible, since a Visibility field starts at Visible, and carries
        /// the zero NameFormatEnum value.
        /// </summary>
        private NameFormatOptionModel nameFormat = new NameFormatOptionModel();

        public NameFormatOptionModel NameFormat
        {
            get { return nameFormat; }
            set
            {
                nameFormat = value;
                RaisePropertyChanged("NameFormat");
            }
        }

        /// <summary>
        /// Starts as a fresh entry holding the zero ImageSettingEnum value.
        /// </summary>
        private ImageSettingOptionModel imageSetting = new ImageSettingOptionModel();

        public ImageSettingOptionModel ImageSetting
        {
            get { return imageSetting; }
            set
            {
                imageSetting = value;
                RaisePropertyChanged("ImageSetting");
            }
        }

        /// <summary>
        /// Like the other option members, a fresh entry per instance; replacing it raises Scan,
        /// while changes inside it are raised by the entry itself.
        /// </summary>
        private ScanOptionModel scan = new ScanOptionModel();

        public ScanOptionModel Scan
        {
            get { return scan; }
            set
            {
                scan = value;
                RaisePropertyChanged("Scan");
            }
        }

        /// <summary>
        /// Replacing the entry raises Timing, which makes a binding to a path through Timing
        /// re-read from the new entry.
        /// </summary>
        private TimingOptionModel timing = new TimingOptionModel();

        public TimingOptionModel Timing
        {
            get { return timing; }
            set
            {
                timing = value;
                RaisePropertyChanged("Timing");
            }
        }

        private BarcodeScanOptionModel barcodeScan = new BarcodeScanOptionModel();

        public BarcodeScanOptionModel BarcodeScan
        {
            get { return barcodeScan; }
            set
            {
                barcodeScan = value;
                RaisePropertyChanged("BarcodeScan");
            }
        }

        /// <summary>
        /// Starts as its own fresh entry like the other option members; its PaperMode starts at the
        /// CropSize type's default value.
        /// </summary>
        private PaperOptionModel paper = new PaperOptionModel();

        /// <summary>
        /// Paper size of book captures.
        /// </summary>
        public PaperOptionModel Paper
        {
            get { return paper; }
            set
            {
                paper = value;
                RaisePropertyChanged("Paper");
            }
        }

        /// <summary>
        /// Unlike the option members, the recognition language starts null, so code reading its
        /// fields must first check for null.
        /// </summary>
        private LanguageOptionModel selectLanguageOption;

        /// <summary>
        /// Recognition language.
        /// </summary>
        public LanguageOptionModel SelectLanguageOption
        {
            get { return selectLanguageOption; }
            set
            {
                selectLanguageOption = value;
                RaisePropertyChanged("SelectLanguageOption");
            }
        }

        /// <summary>
        /// Null until set; code building file names from it sees null, not an empty string.
        /// </summary>
        private string prefix;

        /// <summary>
        /// File name prefix.
        /// </summary>
        public string Prefix
        {
            get { return prefix; }
            set
            {
                prefix = value;
                RaisePropertyChanged("Prefix");
            }
        }

        /// <summary>
        /// Null until set, like Prefix; the setter stores the text as given.
        /// </summary>
        private string childPath;

        /// <summary>
        /// Sub folder of the captures.
        /// </summary>
        public string ChildPath
        {
            get { return childPath; }
            set
            {
                childPath = value;
                RaisePropertyChanged("ChildPath");
            }
        }

        /// <summary>
        /// Starts at the zero ResolutionTypeEnum value.
        /// </summary>
        private ResolutionTypeEnum resolutionType;

        /// <summary>
        /// Which resolution the navigation previews with.
        /// </summary>
        public ResolutionTypeEnum ResolutionType
        {
            get { return resolutionType; }
            set
            {
                resolutionType = value;
                RaisePropertyChanged("ResolutionType");
            }
        }

        /// <summary>
        /// This and the check boxes below start false, so each is off until turned on.
        /// </summary>
        private bool edgeRestore;

        /// <summary>
        /// Edge fixing.
        /// </summary>
        public bool EdgeRestore
        {
            get { return edgeRestore; }
            set
            {
                edgeRestore = value;
                RaisePropertyChanged("EdgeRestore");
            }
        }

        private bool autoRotate;

        /// <summary>
        /// Text orientation.
        /// </summary>
        public bool AutoRotate
        {
            get { return autoRotate; }
            set
            {
                autoRotate = value;
                RaisePropertyChanged("AutoRotate");
            }
        }

        /// <summary>
        /// PunchHoleRemovalIsChecked and RemoveFinger are independent flags; both can be on at
        /// once.
        /// </summary>
        private bool punchHoleRemovalIsChecked;

        public bool PunchHoleRemovalIsChecked
        {
            get { return punchHoleRemovalIsChecked; }
            set
            {
                punchHoleRemovalIsChecked = value;
                RaisePropertyChanged("PunchHoleRemovalIsChecked");
            }
        }

        private bool removeFinger;

        public bool RemoveFinger
        {
            get { return removeFinger; }
            set
            {
                removeFinger = value;
                RaisePropertyChanged("RemoveFinger");
            }
        }

        private bool isOpenTTS;

        /// <summary>
        /// Reading aloud after capture.
        /// </summary>
        public bool IsOpenTTS
        {
            get { return isOpenTTS; }
            set
            {
                isOpenTTS = value;
                RaisePropertyChanged("IsOpenTTS");
            }
        }

        /// <summary>
        /// Starts false; it and IsNeedEnhancement are separate flags the class does not tie
        /// together.
        /// </summary>
        private bool isUseBookDoubleStretch;

        /// <summary>
        /// Book flattening of the AI capture.
        /// </summary>
        public bool IsUseBookDoubleStretch
        {
            get { return isUseBookDoubleStretch; }
            set
            {
                isUseBookDoubleStretch = value;
                RaisePropertyChanged("IsUseBookDoubleStretch");
            }
        }

        private bool isNeedEnhancement;

        /// <summary>
        /// Text enhancement of the AI capture.
        /// </summary>
        public bool IsNeedEnhancement
        {
            get { return isNeedEnhancement; }
            set
            {
                isNeedEnhancement = value;
                RaisePropertyChanged("IsNeedEnhancement");
            }
        }

        /// <summary>
        /// Stored as given, with no range check, and 0 until assigned.
        /// </summary>
        private int centerLine;

        /// <summary>
        /// Book centre line found by the AI capture.
        /// </summary>
        public int CenterLine
        {
            get { return centerLine; }
            set
            {
                centerLine = value;
                RaisePropertyChanged("CenterLine");
            }
        }

        /// <summary>
        /// Whole numbers only, so a fractional angle must be rounded before it is stored; 0 until
        /// assigned.
        /// </summary>
        private int bookAngle;

        /// <summary>
        /// Book angle found by the AI capture.
        /// </summary>
        public int BookAngle
        {
            get { return bookAngle; }
            set
            {
                bookAngle = value;
                RaisePropertyChanged("BookAngle");
            }
        }

        /// <summary>
        /// Holds a SubCameraMode value, not a flag; it starts at that type's default value.
        /// </summary>
        private SubCameraMode isHaveSubCamera;

        public SubCameraMode IsHaveSubCamera
        {
            get { return isHaveSubCamera; }
            set
            {
                isHaveSubCamera = value;
                RaisePropertyChanged("IsHaveSubCamera");
            }
        }

        /// <summary>
        /// Starts at the zero BookCaptureModeEnum value.
        /// </summary>
        private BookCaptureModeEnum bookCaptureMode;

        public BookCaptureModeEnum BookCaptureMode
        {
            get { return bookCaptureMode; }
            set
            {
                bookCaptureMode = value;
                RaisePropertyChanged("BookCaptureMode");
            }
        }
    }
}
