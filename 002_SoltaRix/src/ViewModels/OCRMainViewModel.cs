namespace SoltaRix.ViewModels
{
    public class OCRMainViewModel
    {
    }
}
