namespace SoltaRix.Enums
{
    /// <summary>
    /// Lamp level as the camera SDK reports it.
    /// </summary>
    public enum LampState
    {
        OFF = 0,
        LEVEL1,
        LEVEL2,
        LEVEL3
    }
}
