namespace SoltaRix.Enums.VP
{
    public enum CaptureType
    {
        CropScreen,
        DesktopDetect,
        ImageCapture,
        MagicWriting,
        ManualDetect,
        Normal,
        Record,
        StopMotion
    }
}
