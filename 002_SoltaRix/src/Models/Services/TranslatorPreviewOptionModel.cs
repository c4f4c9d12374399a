/*
 * An option item that carries one TranslatorPreviewEnum value, the camera or picture source, and
 * notifies on each change.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// A translator source option (camera or picture).
    /// </summary>
    public class TranslatorPreviewOptionModel : BaseOptionModel
    {
        private TranslatorPreviewEnum translatorPreviewModel;

        public TranslatorPreviewEnum TranslatorPreviewModel
        {
            get { return translatorPreviewModel; }
            set
            {
                translatorPreviewModel = value;
                // The compiler does not check this name string, so renaming the property means
                // changing it too.
                RaisePropertyChanged("TranslatorPreviewModel");
            }
        }
    }
}
