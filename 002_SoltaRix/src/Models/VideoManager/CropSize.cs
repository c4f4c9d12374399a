namespace SoltaRix.Models.VideoManager
{
    public class CropSize
    {
    }
}
