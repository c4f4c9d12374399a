namespace SoltaRix.ViewModels.ToolBar
{
    public class ToolBarViewModel
    {
    }
}
