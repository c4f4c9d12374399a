namespace SoltaRix.ViewModels
{
    public class CustomInkCanvas
    {
    }
}
