namespace SoltaRix.Views.SubWindows
{
    public class FindedDeviceViewModel
    {
    }
}
