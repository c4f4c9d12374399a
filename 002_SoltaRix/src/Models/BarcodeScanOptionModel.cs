namespace SoltaRix.Models
{
    public class BarcodeScanOptionModel
    {
    }
}
