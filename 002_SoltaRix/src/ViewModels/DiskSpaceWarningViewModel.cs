namespace SoltaRix.ViewModels
{
    public class DiskSpaceWarningViewModel
    {
    }
}
