namespace SoltaRix.Helpers
{
    public delegate void AutoCaptureHandler();
}
