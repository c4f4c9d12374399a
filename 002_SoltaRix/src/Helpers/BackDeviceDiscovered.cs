namespace SoltaRix.Helpers
{
    public delegate void BackDeviceDiscovered();
}
