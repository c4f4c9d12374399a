namespace SoltaRix.Services.Navigation
{
    public interface IDeleteImageFromWaitProcessList
    {
    }
}
