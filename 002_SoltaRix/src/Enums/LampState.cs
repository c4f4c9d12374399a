namespace SoltaRix.Enums
{
    public enum LampState
    {
        LEVEL1,
        LEVEL2,
        LEVEL3,
        OFF
    }
}
