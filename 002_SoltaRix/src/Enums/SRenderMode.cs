namespace SoltaRix.Enums
{
    public enum SRenderMode
    {
        SDL2
    }
}
