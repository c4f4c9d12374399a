namespace SoltaRix.Models.Services
{
    public class ImageInfoModel
    {
    }
}
