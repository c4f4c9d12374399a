/*
 * Adds to BaseOptionModel one TicketGategoryEnum value naming the category, and raises a
 * TicketGategory change notice whenever it is set.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models
{
    /// <summary>
    /// A category of STR ticket templates.
    /// </summary>
    public class TicketCategoryModel : BaseOptionModel
    {
        private TicketGategoryEnum ticketGategory;

        public TicketGategoryEnum TicketGategory
        {
            get { return ticketGategory; }
            set
            {
                ticketGategory = value;
                RaisePropertyChanged("TicketGategory");
            }
        }
    }
}
