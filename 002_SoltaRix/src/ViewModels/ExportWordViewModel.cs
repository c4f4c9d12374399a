namespace SoltaRix.ViewModels
{
    public class ExportWordViewModel
    {
    }
}
