namespace SoltaRix.Enums
{
    public enum RegionEnum
    {
        China
    }
}
