namespace SoltaRix.Models
{
    public class STRParameterModel
    {
    }
}
