namespace SoltaRix.Models
{
    public class itemgroup
    {
    }
}
