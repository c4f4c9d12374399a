namespace SoltaRix.ViewModels.NavigationBar
{
    public class ImageSettingOptionModels
    {
    }
}
