using System.Windows;
using SoltaRix.Enums;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// A file naming option.
    /// </summary>
    public class NameFormatOptionModel : BaseOptionModel
    {
        private NameFormatEnum nameFormatMode;

        public NameFormatEnum NameFormatMode
        {
            get { return nameFormatMode; }
            set
            {
                nameFormatMode = value;
                RaisePropertyChanged("NameFormatMode");
            }
        }

        private Visibility isVisible;

        /// <summary>
        /// Whether the option is offered; STR hides the naming options its output cannot use.
        /// </summary>
        public Visibility IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }
    }
}
