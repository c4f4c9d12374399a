namespace SoltaRix.Models.VideoManager
{
    public class ResolutionModel
    {
    }
}
