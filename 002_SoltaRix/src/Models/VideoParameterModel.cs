namespace SoltaRix.Models
{
    public class VideoParameterModel
    {
    }
}
