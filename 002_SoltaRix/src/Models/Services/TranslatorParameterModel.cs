/*
 * Gathers the translator page's current choices into one navigation parameter: source and target
 * languages, preview source, word selection mode and dictionary, plus switches for speech and mask
 * saving and the next file number. Every property follows one pattern. The setter stores the
 * backing field, then raises a change notice with the property's name as a string. There is no
 * equality check, so each assignment notifies even when the value is unchanged.
 */
using SoltaRix.Models.Navigation;
using SoltaRix.Models.SubWindows;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// The options of the translator navigation.
    /// </summary>
    public class TranslatorParameterModel : NavigationParameterModel
    {
        /// <summary>
        /// Its NCode is sent to the translation service as the source language. The field is null
        /// until it is assigned.
        /// </summary>
        private FigTransLanguage srcCurrentLanguage;

        public FigTransLanguage SrcCurrentLanguage
        {
            get { return srcCurrentLanguage; }
            set
            {
                srcCurrentLanguage = value;
                RaisePropertyChanged("SrcCurrentLanguage");
            }
        }

        private FigTransLanguage destCurrentLanguage;

        public FigTransLanguage DestCurrentLanguage
        {
            get { return destCurrentLanguage; }
            set
            {
                destCurrentLanguage = value;
                RaisePropertyChanged("DestCurrentLanguage");
            }
        }

        /// <summary>
        /// Holds the whole option item, not just its enum, so reading the mode goes through
        /// CurrentPreviewOptionModel.TranslatorPreviewModel. A null item must be checked first.
        /// </summary>
        private TranslatorPreviewOptionModel currentPreviewOptionModel;

        public TranslatorPreviewOptionModel CurrentPreviewOptionModel
        {
            get { return currentPreviewOptionModel; }
            set
            {
                currentPreviewOptionModel = value;
                RaisePropertyChanged("CurrentPreviewOptionModel");
            }
        }

        private SelectWordOptionModel currentSelectWordType;

        public SelectWordOptionModel CurrentSelectWordType
        {
            get { return currentSelectWordType; }
            set
            {
                currentSelectWordType = value;
                RaisePropertyChanged("CurrentSelectWordType");
            }
        }

        private TranslatorDictionaryOptionModel currentDictionary;

        public TranslatorDictionaryOptionModel CurrentDictionary
        {
            get { return currentDictionary; }
            set
            {
                currentDictionary = value;
                RaisePropertyChanged("CurrentDictionary");
            }
        }

        private bool isPlayAudio;

        /// <summary>
        /// Reading the translation aloud.
        /// </summary>
        public bool IsPlayAudio
        {
            get { return isPlayAudio; }
            set
            {
                isPlayAudio = value;
                RaisePropertyChanged("IsPlayAudio");
            }
        }

        private bool isSaveMasks;

        /// <summary>
        /// Saving the pointed areas with the capture.
        /// </summary>
        public bool IsSaveMasks
        {
            get { return isSaveMasks; }
            set
            {
                isSaveMasks = value;
                RaisePropertyChanged("IsSaveMasks");
            }
        }

        /// <summary>
        /// Kept as a string rather than a number, so any arithmetic on the next number needs the
        /// caller to parse it first.
        /// </summary>
        private string fileNameFormatNo;

        /// <summary>
        /// Next number of number naming.
        /// </summary>
        public string FileNameFormatNo
        {
            get { return fileNameFormatNo; }
            set
            {
                fileNameFormatNo = value;
                RaisePropertyChanged("FileNameFormatNo");
            }
        }
    }
}
