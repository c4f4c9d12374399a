namespace SoltaRix.Models.NavigationBar
{
    public class TempFileParameterModel
    {
    }
}
