namespace SoltaRix.Models.NavigationBar
{
    public class NavigationValuesModel
    {
    }
}
