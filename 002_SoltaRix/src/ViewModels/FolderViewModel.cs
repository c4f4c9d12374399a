namespace SoltaRix.ViewModels
{
    public class FolderViewModel
    {
    }
}
