namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Rotation and mirroring; the values are the camera SDK rotate codes.
    /// </summary>
    public enum P4WRateEnum
    {
        Zero = 0,
        Ninety = 1,
        HundredEighty = 2,
        TwoHundredSeventy = 3,
        Flip = 4,
        Mirror = 5
    }
}
