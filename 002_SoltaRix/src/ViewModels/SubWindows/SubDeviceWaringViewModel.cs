namespace SoltaRix.ViewModels.SubWindows
{
    public class SubDeviceWaringViewModel
    {
    }
}
