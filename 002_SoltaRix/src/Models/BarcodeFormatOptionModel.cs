/*
 * An option-list entry that adds a BarCodeFormatEnum value to the key, text and enabled flag it
 * inherits from BaseOptionModel.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models
{
    /// <summary>
    /// A barcode kind option (one- or two-dimensional).
    /// </summary>
    public class BarcodeFormatOptionModel : BaseOptionModel
    {
        private BarCodeFormatEnum barCodeFormat;

        public BarCodeFormatEnum BarCodeFormat
        {
            get { return barCodeFormat; }
            set
            {
                barCodeFormat = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged("BarCodeFormat");
            }
        }
    }
}
