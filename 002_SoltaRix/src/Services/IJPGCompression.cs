namespace SoltaRix.Services
{
    /// <summary>
    /// Gives the quality (0-100) JPG images are saved with.
    /// </summary>
    public interface IJPGCompression
    {
        int GetJPGCompressionValue();
    }
}
