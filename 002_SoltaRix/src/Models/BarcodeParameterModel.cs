using SoltaRix.Models.Navigation;

namespace SoltaRix.Models
{
    /// <summary>
    /// The options of the barcode navigation: the barcode kind (the scan mode is BarcodeScan).
    /// </summary>
    public class BarcodeParameterModel : NavigationParameterModel
    {
        private BarcodeFormatOptionModel barcodeFormat;

        public BarcodeFormatOptionModel BarcodeFormat
        {
            get { return barcodeFormat; }
            set
            {
                barcodeFormat = value;
                RaisePropertyChanged("BarcodeFormat");
            }
        }
    }
}
