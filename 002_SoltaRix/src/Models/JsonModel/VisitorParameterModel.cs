namespace SoltaRix.Models.JsonModel
{
    public class VisitorParameterModel
    {
    }
}
