namespace SoltaRix.Models.JsonModel
{
    public class VisitorCollectOptionModel
    {
    }
}
