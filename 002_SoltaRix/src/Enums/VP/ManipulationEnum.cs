namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Touch state of the preview: one finger, two fingers or more.
    /// </summary>
    public enum ManipulationEnum
    {
        Single,
        Double,
        Manital
    }
}
