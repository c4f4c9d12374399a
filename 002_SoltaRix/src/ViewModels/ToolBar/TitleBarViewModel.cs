namespace SoltaRix.ViewModels.ToolBar
{
    public class TitleBarViewModel
    {
    }
}
