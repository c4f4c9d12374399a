namespace SoltaRix
{
    public class DeviceModel
    {
    }
}
