/*
 * An option-list entry that adds a BarcodeScanEnum scan mode to the key, text and enabled flag of
 * BaseOptionModel.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models
{
    /// <summary>
    /// A barcode scan mode option.
    /// </summary>
    public class BarcodeScanOptionModel : BaseOptionModel
    {
        private BarcodeScanEnum scanMode;

        public BarcodeScanEnum ScanMode
        {
            get { return scanMode; }
            set
            {
                scanMode = value;
                // Raised on every set, changed or not.
                RaisePropertyChanged("ScanMode");
            }
        }
    }
}
