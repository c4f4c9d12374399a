namespace SoltaRix.Models
{
    public class BarcodeParameterModel
    {
    }
}
