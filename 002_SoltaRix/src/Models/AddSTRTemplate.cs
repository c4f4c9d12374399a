namespace SoltaRix.Models
{
    public class AddSTRTemplate
    {
    }
}
