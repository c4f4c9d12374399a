namespace SoltaRix.Enums
{
    public enum TicketGategoryEnum
    {
        Indentification,
        NewTemplate,
        Receipt
    }
}
