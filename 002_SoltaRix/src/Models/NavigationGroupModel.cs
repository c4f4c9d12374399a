using SoltaRix.Enums;

namespace SoltaRix.Models
{
    /// <summary>
    /// A group of navigations (office, education, book scan).
    /// </summary>
    public class NavigationGroupModel : BaseOptionModel
    {
        private NavigationGroupType groupType;

        public NavigationGroupType GroupType
        {
            get { return groupType; }
            set
            {
                groupType = value;
                RaisePropertyChanged("GroupType");
            }
        }
    }
}
