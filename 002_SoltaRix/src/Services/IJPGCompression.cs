namespace SoltaRix.Services
{
    public interface IJPGCompression
    {
    }
}
