namespace SoltaRix.Models
{
    public class CopyFrameModel
    {
    }
}
