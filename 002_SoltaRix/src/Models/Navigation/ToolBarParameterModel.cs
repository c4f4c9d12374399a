namespace SoltaRix.Models.Navigation
{
    public class ToolBarParameterModel
    {
    }
}
