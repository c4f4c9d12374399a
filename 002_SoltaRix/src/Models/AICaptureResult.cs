namespace SoltaRix.Models
{
    public class AICaptureResult
    {
    }
}
