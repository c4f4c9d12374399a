/*
 * An option item that carries one TranslatorDictionaryEnum value. Its setter stores the value
 * before notifying, so listeners read the new value.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// A translator dictionary option.
    /// </summary>
    public class TranslatorDictionaryOptionModel : BaseOptionModel
    {
        private TranslatorDictionaryEnum translatorDictionary;

        public TranslatorDictionaryEnum TranslatorDictionary
        {
            get { return translatorDictionary; }
            set
            {
                translatorDictionary = value;
                // There is no equality check, so every assignment notifies.
                RaisePropertyChanged("TranslatorDictionary");
            }
        }
    }
}
