namespace SoltaRix.ViewModels
{
    public class SetDeviceSSIDViewModel
    {
    }
}
