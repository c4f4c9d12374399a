namespace SoltaRix.ViewModels
{
    public class OCRToolBarViewModel
    {
    }
}
