namespace SoltaRix.ViewModels
{
    public class CheckToolsDialog
    {
    }
}
