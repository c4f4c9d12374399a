namespace SoltaRix.Helpers
{
    public delegate void FrameReceivedHandle();
}
