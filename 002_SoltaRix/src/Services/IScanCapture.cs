namespace SoltaRix.Services
{
    /// <summary>
    /// A navigation that captures when a scan is started from the temp file view.
    /// </summary>
    public interface IScanCapture
    {
        void ScanCapture();
    }
}
