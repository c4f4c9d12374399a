namespace SoltaRix.Services
{
    public class SwitchDeviceListModelSvc
    {
    }
}
