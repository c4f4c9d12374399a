namespace SoltaRix.Enums.VP
{
    public enum P4WRateEnum
    {
        Flip,
        HundredEighty,
        Mirror,
        Ninety,
        TwoHundredSeventy,
        Zero
    }
}
