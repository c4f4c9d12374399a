namespace SoltaRix.Models.VideoManager
{
    public enum CmCaptureErrorCodeEnum
    {
        ERROR_DESTROY,
        ERR_NONE,
        ERR_STARTVIDEOFAILD,
        ERR_TOUCH_BUTTON_PRESSED
    }
}
