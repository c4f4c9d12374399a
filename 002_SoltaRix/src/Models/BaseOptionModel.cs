using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    /// <summary>
    /// An entry of an option list: the language key of its text, the text shown and whether it
    /// can be picked. Each option model adds the enum value it stands for.
    /// </summary>
    public class BaseOptionModel : ObservableObject
    {
        private string displayKey;

        /// <summary>
        /// Language key of the display text.
        /// </summary>
        public string DisplayKey
        {
            get { return displayKey; }
            set
            {
                displayKey = value;
                RaisePropertyChanged("DisplayKey");
            }
        }

        private string displayName;

        /// <summary>
        /// Text shown for the option.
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

        private bool itemIsEnable = true;

        /// <summary>
        /// Whether the option can be picked.
        /// </summary>
        public bool ItemIsEnable
        {
            get { return itemIsEnable; }
            set
            {
                itemIsEnable = value;
                RaisePropertyChanged("ItemIsEnable");
            }
        }
    }
}
