/*
 * Extends the shared navigation options with region and ID-card template choices. Each setter
 * stores the value and raises PropertyChanged under the property's literal name, even when the
 * value is unchanged, so bound selectors refresh.
 */
using SoltaRix.Models.Navigation;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// The options of the ID-card navigation: region and card template.
    /// </summary>
    public class IDCardParameterModel : NavigationParameterModel
    {
        private RegionOptionModel region;

        public RegionOptionModel Region
        {
            get { return region; }
            set
            {
                region = value;
                RaisePropertyChanged("Region");
            }
        }

        /// <summary>
        /// Null until a template is chosen.
        /// </summary>
        private IDCardTypeOptionModel selectedIDCardType;

        public IDCardTypeOptionModel SelectedIDCardType
        {
            get { return selectedIDCardType; }
            set
            {
                selectedIDCardType = value;
                RaisePropertyChanged("SelectedIDCardType");
            }
        }
    }
}
