namespace SoltaRix.Enums.VP
{
    public enum ManipulationEnum
    {
        Double,
        Manital
    }
}
