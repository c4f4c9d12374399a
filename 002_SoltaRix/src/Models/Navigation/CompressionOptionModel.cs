namespace SoltaRix.Models.Navigation
{
    public class CompressionOptionModel
    {
    }
}
