namespace SoltaRix.ViewModels
{
    public class NewWordView
    {
    }
}
