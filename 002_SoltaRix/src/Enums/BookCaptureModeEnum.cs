namespace SoltaRix.Enums
{
    public enum BookCaptureModeEnum
    {
        Cover,
        Normal
    }
}
