namespace SoltaRix.Enums
{
    public enum ScaleEnum
    {
        None
    }
}
