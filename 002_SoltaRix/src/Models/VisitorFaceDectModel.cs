/*
 * Option model holding a face detection enum value; every set of FaceDectType calls the inherited
 * RaisePropertyChanged with "FaceDectType", even when the value is unchanged.
 */
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.Models
{
    public class VisitorFaceDectModel : BaseOptionModel
    {
        FaceDectEnum faceDectType;
        public FaceDectEnum FaceDectType 
        {
            get
            {
                return faceDectType;
            }
            set
            {
                faceDectType = value;
                RaisePropertyChanged("FaceDectType");
            }
        }
    }
}
