namespace SoltaRix.Services.SubWindows
{
    public interface IProcessWindowFactory
    {
    }
}
