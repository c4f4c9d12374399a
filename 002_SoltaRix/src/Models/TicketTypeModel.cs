namespace SoltaRix.Models
{
    public class TicketTypeModel
    {
    }
}
