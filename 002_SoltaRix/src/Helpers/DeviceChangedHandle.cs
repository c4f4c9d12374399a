namespace SoltaRix.Helpers
{
    public delegate void DeviceChangedHandle();
}
