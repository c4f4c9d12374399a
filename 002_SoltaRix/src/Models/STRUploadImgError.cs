namespace SoltaRix.Models
{
    public class STRUploadImgError
    {
    }
}
