using SoltaRix.Enums;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// An output format option; separator entries (Line) are flagged to be drawn as lines.
    /// </summary>
    public class OutputFormatOptionModel : BaseOptionModel
    {
        private OutputFormatEnum outputFormatMode;

        public OutputFormatEnum OutputFormatMode
        {
            get { return outputFormatMode; }
            set
            {
                outputFormatMode = value;
                RaisePropertyChanged("OutputFormatMode");
            }
        }

        private bool isSplitLine;

        /// <summary>
        /// Whether the entry is a separator.
        /// </summary>
        public bool IsSplitLine
        {
            get { return isSplitLine; }
            set
            {
                isSplitLine = value;
                RaisePropertyChanged("IsSplitLine");
            }
        }

        private int key;

        /// <summary>
        /// Place of the option in its list.
        /// </summary>
        public int Key
        {
            get { return key; }
            set
            {
                key = value;
                RaisePropertyChanged("Key");
            }
        }
    }
}
