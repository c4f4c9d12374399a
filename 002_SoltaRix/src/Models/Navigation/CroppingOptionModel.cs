namespace SoltaRix.Models.Navigation
{
    public class CroppingOptionModel
    {
    }
}
