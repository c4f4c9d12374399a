namespace SoltaRix.Enums
{
    /// <summary>
    /// How frames are rendered.
    /// </summary>
    public enum SRenderMode
    {
        SDL2
    }
}
