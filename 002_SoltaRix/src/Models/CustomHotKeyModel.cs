using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    /// <summary>
    /// One keyboard shortcut of the settings (an entry of LastSettingHelper.LastSettingsCustomKeyDic:
    /// CustomHot_Key, CustomHot_KeyBoard).
    /// </summary>
    public class CustomHotKeyModel : ObservableObject
    {
        private string name;
        private string actionKey;
        private string displayName;
        private string customKeyBordValueForBinding;

        /// <summary>
        /// Name of the shortcut in the saved shortcuts.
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

        /// <summary>
        /// What it does: Key_ButtonKey_Active (bring the window back), Key_ButtonKey_Capture (capture) or the name of a hot-key preset.
        /// </summary>
        public string ActionKey
        {
            get { return actionKey; }
            set
            {
                actionKey = value;
                RaisePropertyChanged("ActionKey");
            }
        }

        /// <summary>
        /// Text shown for what it does.
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// The key combination, such as Ctrl+Shift+A.
        /// </summary>
        public string CustomKeyBordValueForBinding
        {
            get { return customKeyBordValueForBinding; }
            set
            {
                customKeyBordValueForBinding = value;
                RaisePropertyChanged("CustomKeyBordValueForBinding");
            }
        }
    }
}
