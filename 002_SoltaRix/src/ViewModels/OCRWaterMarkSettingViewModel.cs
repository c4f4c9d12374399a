namespace SoltaRix.ViewModels
{
    public class OCRWaterMarkSettingViewModel
    {
    }
}
