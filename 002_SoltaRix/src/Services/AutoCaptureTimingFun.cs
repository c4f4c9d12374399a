namespace SoltaRix.Services
{
    /// <summary>
    /// Timing capture tick handed to the video manager: the current tick and the total ticks of one run.
    /// </summary>
    public delegate void AutoCaptureTimingFun(int curValue, int totalValue);
}
