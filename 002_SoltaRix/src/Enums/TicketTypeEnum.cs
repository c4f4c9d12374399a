namespace SoltaRix.Enums
{
    /// <summary>
    /// STR ticket types; the values are the recognition template ids.
    /// </summary>
    public enum TicketTypeEnum
    {
        /// <summary>
        /// The entry that adds a new template.
        /// </summary>
        NewTemplate = -1,
        Automatic = 0,
        Receipt_Normal = 2,
        TrainTicket = 3,
        Receipt_EType = 6,
        IDCard = 1000,
        Passport = 1001
    }
}
