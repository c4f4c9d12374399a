namespace SoltaRix.ViewModels.TempFileView
{
    public class TempFileViewModel
    {
    }
}
