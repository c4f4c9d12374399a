using SoltaRix.Enums;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// An ID-card template: its index in the recognition SDK, its SDK name and its kind.
    /// </summary>
    public class IDCardTypeOptionModel : BaseOptionModel
    {
        private IDCardTypeEnum iDCardTypeMode;

        public IDCardTypeEnum IDCardTypeMode
        {
            get { return iDCardTypeMode; }
            set
            {
                iDCardTypeMode = value;
                RaisePropertyChanged("IDCardTypeMode");
            }
        }

        private int iDCardIndex;

        /// <summary>
        /// Template index passed to the recognition.
        /// </summary>
        public int IDCardIndex
        {
            get { return iDCardIndex; }
            set
            {
                iDCardIndex = value;
                RaisePropertyChanged("IDCardIndex");
            }
        }

        private string iDCardName = string.Empty;

        /// <summary>
        /// Template name of the SDK; empty for no template.
        /// </summary>
        public string IDCardName
        {
            get { return iDCardName; }
            set
            {
                iDCardName = value;
                RaisePropertyChanged("IDCardName");
            }
        }
    }
}
