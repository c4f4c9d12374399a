namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Capture modes of the visualizer.
    /// </summary>
    public enum CaptureType
    {
        Normal,
        ImageCapture,
        CropScreen,
        AeraCapture,
        DesktopDetect,
        ManualDetect,
        MagicWriting,
        Record,
        StopMotion,
        TwoFingerZoom
    }
}
