namespace SoltaRix.Enums
{
    public enum PixMode
    {
        CaptureVideo
    }
}
