using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    /// <summary>
    /// A language of the program's language menu.
    /// </summary>
    public class LanguageItemModel : ObservableObject
    {
        private string key;

        /// <summary>
        /// Language key, such as en-us.
        /// </summary>
        public string Key
        {
            get { return key; }
            set
            {
                key = value;
                RaisePropertyChanged("Key");
            }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        private bool isChecked;

        /// <summary>
        /// Whether it is the current language.
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
    }
}
