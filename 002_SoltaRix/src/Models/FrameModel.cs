namespace SoltaRix.Models
{
    public class FrameModel
    {
    }
}
