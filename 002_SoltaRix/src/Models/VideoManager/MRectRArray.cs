namespace SoltaRix.Models.VideoManager
{
    public class MRectRArray
    {
    }
}
