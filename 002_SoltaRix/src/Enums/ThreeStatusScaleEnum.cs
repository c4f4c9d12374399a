namespace SoltaRix.Enums
{
    /// <summary>
    /// Three magnifier scales.
    /// </summary>
    public enum ThreeStatusScaleEnum
    {
        Mini,
        Mid,
        Max
    }
}
