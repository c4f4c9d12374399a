namespace SoltaRix.Services.Exists
{
    public interface ISend
    {
    }
}
