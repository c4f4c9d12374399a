namespace SoltaRix.Services
{
    public interface IUpdateSoftware
    {
    }
}
