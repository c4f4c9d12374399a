namespace SoltaRix.Enums
{
    public enum VisitorCollectEnum
    {
        Manual
    }
}
