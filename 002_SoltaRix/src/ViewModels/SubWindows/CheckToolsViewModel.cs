/*
 * Holds the display state of the check-tools dialog: localized label and status texts, plus four
 * parallel status slots for hardware, software version, decoder and serial number. Each slot is
 * described by an icon visibility, a bitmap, a tip string and a foreground brush. The behaviour
 * lives in static methods of CheckToolsViewModelServices, which InitializedCommand wraps in
 * DelegateCommand<EventCommandParameter> objects; this class only stores values and raises change
 * notifications. RegisterLanguageHandle copies fifteen strings out of
 * LanguageHelper.CurrentPackage into the text properties. The slots start hidden, imageless, with
 * empty tips and orange text until something assigns them through the public setters.
 */
using SoltaRix.EventHandlers;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using SoltaRix.Helpers;
using SoltaRix.ViewModels;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.Navigation;
using SoltaRix.Views.SubWindows;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels.SubWindows
{
    public class CheckToolsViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Label texts for the dialog. Each one is assigned from the language package in
        /// RegisterLanguageHandle, and nothing else in this class writes them.
        /// </summary>
        private string checkToolsDialogStandGuard;
        private string checkToolsDialogDetectionProblem;
        private string checkToolsDialogImmediateDetection;
        private string checkToolsDialogHardwareDetection;
        private string checkToolsDialogInspectionConnection;
        private string checkToolsDialogSoftwareVersion;
        private string checkToolsDialogIsNewest;
        private string checkToolsDialogDecoder;
        private string checkToolsDialogNormalWork;
        private string checkToolsDialogSerialNumber;
        private string checkToolsDialogNewVersion;

        /// <summary>
        /// Texts for the progress and result states, also loaded from the language package. Their
        /// keys do not follow the property names: RETESTKEY, DETECTINGKEY, NORMALKEY and
        /// CHECKWINDOWEXCEPTIONINFOKEY.
        /// </summary>
        private string checkToolsDialogReCheck;
        private string checkToolsDialogChecking;
        private string checkToolsDialogCheckNormal;
        private string checkToolsDialogExceptionInfo;

        /// <summary>
        /// Hidden rather than Collapsed, so in WPF each icon keeps its layout space before a result
        /// is shown and the rows do not shift when it appears.
        /// </summary>
        private Visibility hardWareCheckIconVisibility = Visibility.Hidden;
        private Visibility softWareCheckIconVisibility = Visibility.Hidden;
        private Visibility decoderCheckIconVisibility = Visibility.Hidden;
        private Visibility snCheckIconVisibility = Visibility.Hidden;

        /// <summary>
        /// No bitmap until a result supplies one.
        /// </summary>
        private BitmapImage hardWareCheckIconBitmapImage = null;
        private BitmapImage softWareCheckIconBitmapImage = null;
        private BitmapImage decoderCheckIconBitmapImage = null;
        private BitmapImage snCheckIconBitmapImage = null;

        /// <summary>
        /// Empty strings rather than null, so a bound text element starts blank without needing a
        /// fallback.
        /// </summary>
        private string hardWareCheckTip = "";
        private string softWareCheckTip = "";
        private string decoderCheckTip = "";
        private string snCheckTip = "";

        /// <summary>
        /// All four slots start with the same Brushes.Orange instance. WPF's predefined brushes are
        /// frozen, so sharing one object across fields is harmless.
        /// </summary>
        private Brush hardWareCheckForeground = Brushes.Orange;
        private Brush softWareCheckForeground = Brushes.Orange;
        private Brush decoderCheckForeground = Brushes.Orange;
        private Brush snCheckForeground = Brushes.Orange;
        #endregion

        #region Command
        /// <summary>
        /// 检测工具窗口Loaded
        /// </summary>
        public ICommand CheckToolsDialogWindowLoededCommand { get; set; }
        /// <summary>
        /// 检测窗口检测
        /// </summary>
        public ICommand CheckCommand { get; set; }
        /// <summary>
        /// 检测窗口退出
        /// </summary>
        public ICommand CheckWindowExitCommand { get; set; }
        /// <summary>
        /// 窗口关闭
        /// </summary>
        public ICommand WinCloseCommand { get; set; }
        /// <summary>
        /// 检测窗口拖动
        /// </summary>
        public ICommand CheckWindowDragMoveCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        #endregion

        #region Public property
        /// <summary>
        /// Like every property in this class, the setter raises PropertyChanged on each assignment
        /// even when the value is unchanged, so reloading the language always refreshes the
        /// bindings.
        /// </summary>
        public string CheckToolsDialogStandGuard
        {
            get
            {
                return checkToolsDialogStandGuard;
            }
            set
            {
                checkToolsDialogStandGuard = value;
                base.RaisePropertyChanged("CheckToolsDialogStandGuard");
            }
        }

        /// <summary>
        /// Filled from DETECTIONPROBLEMKEY in RegisterLanguageHandle.
        /// </summary>
        public string CheckToolsDialogDetectionProblem
        {
            get
            {
                return checkToolsDialogDetectionProblem;
            }
            set
            {
                checkToolsDialogDetectionProblem = value;
                base.RaisePropertyChanged("CheckToolsDialogDetectionProblem");
            }
        }

        /// <summary>
        /// Filled from IMMEDIATEDETECTIONKEY in RegisterLanguageHandle.
        /// </summary>
        public string CheckToolsDialogImmediateDetection
        {
            get
            {
                return checkToolsDialogImmediateDetection;
            }
            set
            {
                checkToolsDialogImmediateDetection = value;
                base.RaisePropertyChanged("CheckToolsDialogImmediateDetection");
            }
        }

        /// <summary>
        /// Filled from HARDWAREDETECTIONKEY; it captions the hardware slot whose state is held by
        /// the HardWareCheck properties further down.
        /// </summary>
        public string CheckToolsDialogHardwareDetection
        {
            get
            {
                return checkToolsDialogHardwareDetection;
            }
            set
            {
                checkToolsDialogHardwareDetection = value;
                base.RaisePropertyChanged("CheckToolsDialogHardwareDetection");
            }
        }

        /// <summary>
        /// Filled from INSPECTIONCONNECTIONKEY in RegisterLanguageHandle.
        /// </summary>
        public string CheckToolsDialogInspectionConnection
        {
            get
            {
                return checkToolsDialogInspectionConnection;
            }
            set
            {
                checkToolsDialogInspectionConnection = value;
                base.RaisePropertyChanged("CheckToolsDialogInspectionConnection");
            }
        }

        /// <summary>
        /// Filled from SOFTWAREVERSIONKEY; it pairs with the SoftWareCheck slot properties.
        /// </summary>
        public string CheckToolsDialogSoftwareVersion
        {
            get
            {
                return checkToolsDialogSoftwareVersion;
            }
            set
            {
                checkToolsDialogSoftwareVersion = value;
                base.RaisePropertyChanged("CheckToolsDialogSoftwareVersion");
            }
        }

        /// <summary>
        /// Filled from ISNEWESTKEY, while CheckToolsDialogNewVersion below reads NEWVERSIONKEY, so
        /// the two version texts come from separate keys.
        /// </summary>
        public string CheckToolsDialogIsNewest
        {
            get
            {
                return checkToolsDialogIsNewest;
            }
            set
            {
                checkToolsDialogIsNewest = value;
                base.RaisePropertyChanged("CheckToolsDialogIsNewest");
            }
        }

        /// <summary>
        /// Filled from DECODERKEY; it pairs with the DecoderCheck slot properties.
        /// </summary>
        public string CheckToolsDialogDecoder
        {
            get
            {
                return checkToolsDialogDecoder;
            }
            set
            {
                checkToolsDialogDecoder = value;
                base.RaisePropertyChanged("CheckToolsDialogDecoder");
            }
        }

        public string CheckToolsDialogNormalWork
        {
            get
            {
                return checkToolsDialogNormalWork;
            }
            set
            {
                checkToolsDialogNormalWork = value;
                base.RaisePropertyChanged("CheckToolsDialogNormalWork");
            }
        }

        /// <summary>
        /// Filled from SERIALNUMBERKEY; it pairs with the SnCheck slot properties.
        /// </summary>
        public string CheckToolsDialogSerialNumber
        {
            get
            {
                return checkToolsDialogSerialNumber;
            }
            set
            {
                checkToolsDialogSerialNumber = value;
                base.RaisePropertyChanged("CheckToolsDialogSerialNumber");
            }
        }

        public string CheckToolsDialogNewVersion
        {
            get
            {
                return checkToolsDialogNewVersion;
            }
            set
            {
                checkToolsDialogNewVersion = value;
                base.RaisePropertyChanged("CheckToolsDialogNewVersion");
            }
        }

        /// <summary>
        /// Filled from RETESTKEY, not from a key named after this property.
        /// </summary>
        public string CheckToolsDialogReCheck
        {
            get
            {
                return checkToolsDialogReCheck;
            }
            set
            {
                checkToolsDialogReCheck = value;
                base.RaisePropertyChanged("CheckToolsDialogReCheck");
            }
        }

        /// <summary>
        /// Filled from DETECTINGKEY, not from a key named after this property.
        /// </summary>
        public string CheckToolsDialogChecking
        {
            get
            {
                return checkToolsDialogChecking;
            }
            set
            {
                checkToolsDialogChecking = value;
                base.RaisePropertyChanged("CheckToolsDialogChecking");
            }
        }

        /// <summary>
        /// Filled from NORMALKEY in RegisterLanguageHandle.
        /// </summary>
        public string CheckToolsDialogCheckNormal
        {
            get
            {
                return checkToolsDialogCheckNormal;
            }
            set
            {
                checkToolsDialogCheckNormal = value;
                base.RaisePropertyChanged("CheckToolsDialogCheckNormal");
            }
        }

        /// <summary>
        /// Filled from CHECKWINDOWEXCEPTIONINFOKEY in RegisterLanguageHandle.
        /// </summary>
        public string CheckToolsDialogExceptionInfo
        {
            get
            {
                return checkToolsDialogExceptionInfo;
            }
            set
            {
                checkToolsDialogExceptionInfo = value;
                base.RaisePropertyChanged("CheckToolsDialogExceptionInfo");
            }
        }

        /// <summary>
        /// Visibility of the hardware slot's icon. The software, decoder and serial-number slots
        /// below follow the same four-property pattern (visibility, bitmap, tip, brush) with their
        /// own prefixes.
        /// </summary>
        public Visibility HardWareCheckIconVisibility
        {
            get
            {
                return hardWareCheckIconVisibility;
            }
            set
            {
                hardWareCheckIconVisibility = value;
                base.RaisePropertyChanged("HardWareCheckIconVisibility");
            }
        }

        public Visibility SoftWareCheckIconVisibility
        {
            get
            {
                return softWareCheckIconVisibility;
            }
            set
            {
                softWareCheckIconVisibility = value;
                base.RaisePropertyChanged("SoftWareCheckIconVisibility");
            }
        }

        public Visibility DecoderCheckIconVisibility
        {
            get
            {
                return decoderCheckIconVisibility;
            }
            set
            {
                decoderCheckIconVisibility = value;
                base.RaisePropertyChanged("DecoderCheckIconVisibility");
            }
        }

        public Visibility SnCheckIconVisibility
        {
            get
            {
                return snCheckIconVisibility;
            }
            set
            {
                snCheckIconVisibility = value;
                base.RaisePropertyChanged("SnCheckIconVisibility");
            }
        }

        /// <summary>
        /// Only replacing the instance raises a notification here. Changing an existing BitmapImage
        /// in place does not go through this setter.
        /// </summary>
        public BitmapImage HardWareCheckIconBitmapImage
        {
            get
            {
                return hardWareCheckIconBitmapImage;
            }
            set
            {
                hardWareCheckIconBitmapImage = value;
                base.RaisePropertyChanged("HardWareCheckIconBitmapImage");
            }
        }

        public BitmapImage SoftWareCheckIconBitmapImage
        {
            get
            {
                return softWareCheckIconBitmapImage;
            }
            set
            {
                softWareCheckIconBitmapImage = value;
                base.RaisePropertyChanged("SoftWareCheckIconBitmapImage");
            }
        }

        public BitmapImage DecoderCheckIconBitmapImage
        {
            get
            {
                return decoderCheckIconBitmapImage;
            }
            set
            {
                decoderCheckIconBitmapImage = value;
                base.RaisePropertyChanged("DecoderCheckIconBitmapImage");
            }
        }

        public BitmapImage SnCheckIconBitmapImage
        {
            get
            {
                return snCheckIconBitmapImage;
            }
            set
            {
                snCheckIconBitmapImage = value;
                base.RaisePropertyChanged("SnCheckIconBitmapImage");
            }
        }

        /// <summary>
        /// Tip text for the hardware slot; it starts as an empty string.
        /// </summary>
        public string HardWareCheckTip
        {
            get
            {
                return hardWareCheckTip;
            }
            set
            {
                hardWareCheckTip = value;
                base.RaisePropertyChanged("HardWareCheckTip");
            }
        }

        public string SoftWareCheckTip
        {
            get
            {
                return softWareCheckTip;
            }
            set
            {
                softWareCheckTip = value;
                base.RaisePropertyChanged("SoftWareCheckTip");
            }
        }

        public string DecoderCheckTip
        {
            get
            {
                return decoderCheckTip;
            }
            set
            {
                decoderCheckTip = value;
                base.RaisePropertyChanged("DecoderCheckTip");
            }
        }

        public string SnCheckTip
        {
            get
            {
                return snCheckTip;
            }
            set
            {
                snCheckTip = value;
                base.RaisePropertyChanged("SnCheckTip");
            }
        }

        /// <summary>
        /// Text brush of the hardware slot. Assigning a new Brush notifies bindings, but changing
        /// the Color of an unfrozen brush already assigned would show up without any notification
        /// from this class.
        /// </summary>
        public Brush HardWareCheckForeground
        {
            get
            {
                return hardWareCheckForeground;
            }
            set
            {
                hardWareCheckForeground = value;
                base.RaisePropertyChanged("HardWareCheckForeground");
            }
        }

        public Brush SoftWareCheckForeground
        {
            get
            {
                return softWareCheckForeground;
            }
            set
            {
                softWareCheckForeground = value;
                base.RaisePropertyChanged("SoftWareCheckForeground");
            }
        }

        public Brush DecoderCheckForeground
        {
            get
            {
                return decoderCheckForeground;
            }
            set
            {
                decoderCheckForeground = value;
                base.RaisePropertyChanged("DecoderCheckForeground");
            }
        }

        public Brush SnCheckForeground
        {
            get
            {
                return snCheckForeground;
            }
            set
            {
                snCheckForeground = value;
                base.RaisePropertyChanged("SnCheckForeground");
            }
        }

        #endregion

        /// <summary>
        /// Nothing to set up here, since every field gets its starting value from its initializer.
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// CheckWindowExitCommand and WinCloseCommand are both bound to CheckToolsWindowExit, so
        /// the exit button and the window close path run the same handler. The view must pass an
        /// EventCommandParameter to each command.
        /// </summary>
        protected override void InitializedCommand()
        {
            CheckToolsDialogWindowLoededCommand = new DelegateCommand<EventCommandParameter>(Services.SubWindows.CheckToolsViewModelServices.CheckToolsDialogWindowLoeded);
            CheckCommand = new DelegateCommand<EventCommandParameter>(Services.SubWindows.CheckToolsViewModelServices.Check);
            CheckWindowExitCommand = new DelegateCommand<EventCommandParameter>(Services.SubWindows.CheckToolsViewModelServices.CheckToolsWindowExit);
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(Services.SubWindows.CheckToolsViewModelServices.CheckToolsWindowExit);
            CheckWindowDragMoveCommand = new DelegateCommand<EventCommandParameter>(Services.SubWindows.CheckToolsViewModelServices.CheckToolsWindowDragMove);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(Services.SubWindows.CheckToolsViewModelServices.MouseLeftButtonDown);
        }

        /// <summary>
        /// Reads fifteen entries with the plain indexer. A package missing any key throws
        /// KeyNotFoundException at that line, and the properties assigned after it keep their
        /// previous values.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> LanguagePackage = LanguageHelper.CurrentPackage;
            this.CheckToolsDialogStandGuard = LanguagePackage["STANDGUARDKEY"];
            this.CheckToolsDialogDetectionProblem = LanguagePackage["DETECTIONPROBLEMKEY"];
            this.CheckToolsDialogImmediateDetection = LanguagePackage["IMMEDIATEDETECTIONKEY"];
            this.CheckToolsDialogHardwareDetection = LanguagePackage["HARDWAREDETECTIONKEY"];
            this.CheckToolsDialogInspectionConnection = LanguagePackage["INSPECTIONCONNECTIONKEY"];
            this.CheckToolsDialogSoftwareVersion = LanguagePackage["SOFTWAREVERSIONKEY"];
            this.CheckToolsDialogIsNewest = LanguagePackage["ISNEWESTKEY"];
            this.CheckToolsDialogDecoder = LanguagePackage["DECODERKEY"];
            this.CheckToolsDialogNormalWork = LanguagePackage["NORMALWORKKEY"];
            this.CheckToolsDialogSerialNumber = LanguagePackage["SERIALNUMBERKEY"];
            this.CheckToolsDialogNewVersion = LanguagePackage["NEWVERSIONKEY"];
            this.CheckToolsDialogChecking = LanguagePackage["DETECTINGKEY"];
            this.CheckToolsDialogCheckNormal = LanguagePackage["NORMALKEY"];
            this.CheckToolsDialogReCheck = LanguagePackage["RETESTKEY"];
            this.CheckToolsDialogExceptionInfo = LanguagePackage["CHECKWINDOWEXCEPTIONINFOKEY"];
        }
    }
}
