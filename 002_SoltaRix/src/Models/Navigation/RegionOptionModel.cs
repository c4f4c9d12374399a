namespace SoltaRix.Models.Navigation
{
    public class RegionOptionModel
    {
    }
}
