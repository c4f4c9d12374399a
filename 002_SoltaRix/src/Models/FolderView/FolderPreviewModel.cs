namespace SoltaRix.Models.FolderView
{
    public class FolderPreviewModel
    {
    }
}
