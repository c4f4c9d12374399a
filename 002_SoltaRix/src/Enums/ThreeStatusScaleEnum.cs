namespace SoltaRix.Enums
{
    public enum ThreeStatusScaleEnum
    {
        Max,
        Mid,
        Mini
    }
}
