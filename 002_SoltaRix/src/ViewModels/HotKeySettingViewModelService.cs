namespace SoltaRix.ViewModels
{
    public class HotKeySettingViewModelService
    {
    }
}
