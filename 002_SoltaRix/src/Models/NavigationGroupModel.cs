namespace SoltaRix.Models
{
    public class NavigationGroupModel
    {
    }
}
