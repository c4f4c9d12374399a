namespace SoltaRix.Models.JsonModel
{
    public class ImageIntPtrInfoModel
    {
    }
}
