namespace SoltaRix.Models
{
    public class BarcodeFormatOptionModel
    {
    }
}
