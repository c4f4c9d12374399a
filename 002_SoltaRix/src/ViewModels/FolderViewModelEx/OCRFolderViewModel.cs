namespace SoltaRix.ViewModels.FolderViewModelEx
{
    public class OCRFolderViewModel
    {
    }
}
