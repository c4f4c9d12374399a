namespace SoltaRix.Enums
{
    public enum TimingEnum
    {
        Auto,
        Manual,
        TimingFive,
        TimingSeven
    }
}
