namespace SoltaRix.Enums
{
    /// <summary>
    /// Categories of STR templates.
    /// </summary>
    public enum TicketGategoryEnum
    {
        Receipt,
        Indentification,
        NewTemplate
    }
}
