namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    public class OCRFolderPreviewModel
    {
    }
}
