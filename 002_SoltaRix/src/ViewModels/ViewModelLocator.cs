namespace SoltaRix.ViewModels
{
    public class ViewModelLocator
    {
    }
}
