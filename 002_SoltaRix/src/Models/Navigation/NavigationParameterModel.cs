namespace SoltaRix.Models.Navigation
{
    public class NavigationParameterModel
    {
    }
}
