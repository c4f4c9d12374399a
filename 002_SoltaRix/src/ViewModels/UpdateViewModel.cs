namespace SoltaRix.ViewModels
{
    public class UpdateViewModel
    {
    }
}
