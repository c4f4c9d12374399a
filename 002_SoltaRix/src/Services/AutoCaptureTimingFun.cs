namespace SoltaRix.Services
{
    public delegate void AutoCaptureTimingFun();
}
