namespace SoltaRix.Models
{
    public class TicketCategoryModel
    {
    }
}
