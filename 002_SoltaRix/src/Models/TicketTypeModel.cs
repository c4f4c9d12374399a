using SoltaRix.Enums;

namespace SoltaRix.Models
{
    /// <summary>
    /// An STR ticket template: its kind, its template id and its category.
    /// </summary>
    public class TicketTypeModel : BaseOptionModel
    {
        private TicketTypeEnum ticketType;

        public TicketTypeEnum TicketType
        {
            get { return ticketType; }
            set
            {
                ticketType = value;
                RaisePropertyChanged("TicketType");
            }
        }

        private int templateId;

        /// <summary>
        /// Template id of the STR service.
        /// </summary>
        public int TemplateId
        {
            get { return templateId; }
            set
            {
                templateId = value;
                RaisePropertyChanged("TemplateId");
            }
        }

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

        private string ticketCategoryName;

        /// <summary>
        /// Category text shown beside the template.
        /// </summary>
        public string TicketCategoryName
        {
            get { return ticketCategoryName; }
            set
            {
                ticketCategoryName = value;
                RaisePropertyChanged("TicketCategoryName");
            }
        }
    }
}
