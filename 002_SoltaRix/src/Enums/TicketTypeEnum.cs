namespace SoltaRix.Enums
{
    public enum TicketTypeEnum
    {
        Automatic,
        IDCard,
        NewTemplate,
        Passport,
        Receipt_EType,
        Receipt_Normal,
        TrainTicket
    }
}
