/*
 * Pairs an ID-card recognition region with an option entry so a list of them can be bound; unset,
 * RegionMode holds the enum's zero value.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// A region option of ID-card recognition.
    /// </summary>
    public class RegionOptionModel : BaseOptionModel
    {
        private RegionEnum regionMode;

        public RegionEnum RegionMode
        {
            get { return regionMode; }
            set
            {
                regionMode = value;
                RaisePropertyChanged("RegionMode");
            }
        }
    }
}
