namespace SoltaRix.Enums
{
    /// <summary>
    /// Source type the camera SDK reports (camGetDevType).
    /// </summary>
    public enum CameraModeEnum
    {
        Camera = 1,
        Microphone = 2
    }
}
