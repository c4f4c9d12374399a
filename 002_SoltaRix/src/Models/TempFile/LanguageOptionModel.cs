namespace SoltaRix.Models.TempFile
{
    /// <summary>
    /// A recognition language option: its key and, as DisplayName, the language name the OCR takes.
    /// </summary>
    public class LanguageOptionModel : BaseOptionModel
    {
        private string languageKey;

        public string LanguageKey
        {
            get { return languageKey; }
            set
            {
                languageKey = value;
                RaisePropertyChanged("LanguageKey");
            }
        }
    }
}
