namespace SoltaRix.Enums.VP
{
    public enum MaskEnum
    {

    }
}
