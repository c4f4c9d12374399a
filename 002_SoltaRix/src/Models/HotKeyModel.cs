using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using System.Windows.Media.Imaging;

namespace SoltaRix.Models
{
    /// <summary>
    /// A button of the hot-key bar: a saved capture preset (or the settings button), its place,
    /// its icons and its state.
    /// </summary>
    public class HotKeyModel : ObservableObject
    {
        private string keyName;

        /// <summary>
        /// Language key of the preset name.
        /// </summary>
        public string KeyName
        {
            get { return keyName; }
            set
            {
                keyName = value;
                RaisePropertyChanged("KeyName");
            }
        }

        private string name;

        /// <summary>
        /// Name shown on the button.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        private string lastSettingKey;

        /// <summary>
        /// Key of the preset in the hot-key settings.
        /// </summary>
        public string LastSettingKey
        {
            get { return lastSettingKey; }
            set
            {
                lastSettingKey = value;
                RaisePropertyChanged("LastSettingKey");
            }
        }

        private NavigationEnum navigation;

        /// <summary>
        /// Navigation the preset captures with.
        /// </summary>
        public NavigationEnum Navigation
        {
            get { return navigation; }
            set
            {
                navigation = value;
                RaisePropertyChanged("Navigation");
            }
        }

        private int keyIndex;

        /// <summary>
        /// Place of the button.
        /// </summary>
        public int KeyIndex
        {
            get { return keyIndex; }
            set
            {
                keyIndex = value;
                RaisePropertyChanged("KeyIndex");
            }
        }

        private bool isEnable;

        public bool IsEnable
        {
            get { return isEnable; }
            set
            {
                isEnable = value;
                RaisePropertyChanged("IsEnable");
            }
        }

        private bool keyIsEnabled;

        /// <summary>
        /// Whether the preset is on the bar.
        /// </summary>
        public bool KeyIsEnabled
        {
            get { return keyIsEnabled; }
            set
            {
                keyIsEnabled = value;
                RaisePropertyChanged("KeyIsEnabled");
            }
        }

        private bool canSelected;

        /// <summary>
        /// Whether the button stays selected after a press.
        /// </summary>
        public bool CanSelected
        {
            get { return canSelected; }
            set
            {
                canSelected = value;
                RaisePropertyChanged("CanSelected");
            }
        }

        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private bool isTiming;

        /// <summary>
        /// Whether its timed capture runs.
        /// </summary>
        public bool IsTiming
        {
            get { return isTiming; }
            set
            {
                isTiming = value;
                RaisePropertyChanged("IsTiming");
            }
        }

        private BitmapImage icon;

        public BitmapImage Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                RaisePropertyChanged("Icon");
            }
        }

        private BitmapImage iconDisable;

        public BitmapImage IconDisable
        {
            get { return iconDisable; }
            set
            {
                iconDisable = value;
                RaisePropertyChanged("IconDisable");
            }
        }

        private BitmapImage iconHover;

        public BitmapImage IconHover
        {
            get { return iconHover; }
            set
            {
                iconHover = value;
                RaisePropertyChanged("IconHover");
            }
        }
    }
}
