namespace SoltaRix.ViewModels
{
    public class PDFCreatingToolViewModel
    {
    }
}
