namespace SoltaRix.Enums
{
    /// <summary>
    /// Regions of the ID card recognition.
    /// </summary>
    public enum RegionEnum
    {
        China
    }
}
