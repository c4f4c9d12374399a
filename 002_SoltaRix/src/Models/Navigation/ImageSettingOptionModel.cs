namespace SoltaRix.Models.Navigation
{
    public class ImageSettingOptionModel
    {
    }
}
