namespace SoltaRix.ViewModels
{
    public class WhiteBorderPanelViewModel
    {
    }
}
