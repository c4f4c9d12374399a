namespace SoltaRix.Models
{
    public class ScaleOptionModel
    {
    }
}
