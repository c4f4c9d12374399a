/*
 * Names the scan modes, valued implicitly from zero, so Single is the default.
 */
namespace SoltaRix.Enums
{
    /// <summary>
    /// Scan modes.
    /// </summary>
    public enum ScanEnum
    {
        Single,
        Multiple,
        DoubleHorzontal,
        DoubleVertical,
        ScanIdCard,
        TTS
    }
}
