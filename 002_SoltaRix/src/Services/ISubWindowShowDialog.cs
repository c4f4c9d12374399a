namespace SoltaRix.Services
{
    public interface ISubWindowShowDialog
    {
    }
}
