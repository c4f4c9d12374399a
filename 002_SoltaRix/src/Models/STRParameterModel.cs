/*
 * Adds the ticket recognition choices to the shared navigation options: category, type, region, a
 * cloud-or-local switch and the visibility of the naming options. Each setter stores the value and
 * raises PropertyChanged with the property name as a literal string, so bound views refresh, and
 * the notification fires even when the value is unchanged.
 */
using SoltaRix.Models.Navigation;
using System.Windows;

namespace SoltaRix.Models
{
    /// <summary>
    /// The options of the STR (ticket recognition) navigation.
    /// </summary>
    public class STRParameterModel : NavigationParameterModel
    {
        /// <summary>
        /// Category and type are stored separately, and nothing here keeps the type consistent with
        /// the category.
        /// </summary>
        private TicketCategoryModel ticketCategory;

        public TicketCategoryModel TicketCategory
        {
            get { return ticketCategory; }
            set
            {
                ticketCategory = value;
                RaisePropertyChanged("TicketCategory");
            }
        }

        private TicketTypeModel ticketType;

        public TicketTypeModel TicketType
        {
            get { return ticketType; }
            set
            {
                ticketType = value;
                RaisePropertyChanged("TicketType");
            }
        }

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

        private bool isCloudRecog;

        /// <summary>
        /// Recognition by the STR service instead of the local SDK.
        /// </summary>
        public bool IsCloudRecog
        {
            get { return isCloudRecog; }
            set
            {
                isCloudRecog = value;
                RaisePropertyChanged("IsCloudRecog");
            }
        }

        /// <summary>
        /// As a Visibility field, this defaults to Visible, the enum's zero value, until it is set.
        /// </summary>
        private Visibility nameFormatVisibility;

        /// <summary>
        /// Whether the naming options are shown.
        /// </summary>
        public Visibility NameFormatVisibility
        {
            get { return nameFormatVisibility; }
            set
            {
                nameFormatVisibility = value;
                RaisePropertyChanged("NameFormatVisibility");
            }
        }
    }
}
