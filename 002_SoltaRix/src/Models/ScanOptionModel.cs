namespace SoltaRix.Models
{
    public class ScanOptionModel
    {
    }
}
