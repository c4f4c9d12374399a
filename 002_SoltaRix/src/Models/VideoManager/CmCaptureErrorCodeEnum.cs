namespace SoltaRix.Models.VideoManager
{
    /// <summary>
    /// Return codes of the camera SDK.
    /// </summary>
    public enum CmCaptureErrorCodeEnum
    {
        /// <summary>
        /// Success.
        /// </summary>
        ERR_NONE = 0,
        /// <summary>
        /// camGetSnapState returns 0 while the capture button is pressed.
        /// </summary>
        ERR_TOUCH_BUTTON_PRESSED = 0,
        ERR_STARTVIDEOFAILD,
        ERROR_DESTROY
    }
}
