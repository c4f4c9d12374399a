namespace SoltaRix.Models
{
    public class EmailParameterModel
    {
    }
}
