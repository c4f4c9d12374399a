/*
 * Pairs a ScanEnum value with what BaseOptionModel provides, such as DisplayName. Setting ScanMode
 * notifies bound views.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models
{
    /// <summary>
    /// A scan mode option.
    /// </summary>
    public class ScanOptionModel : BaseOptionModel
    {
        private ScanEnum scanMode;

        public ScanEnum ScanMode
        {
            get { return scanMode; }
            set
            {
                scanMode = value;
                RaisePropertyChanged("ScanMode");
            }
        }
    }
}
