namespace SoltaRix.Services
{
    public interface IAutoCloseDialogFactory
    {
    }
}
