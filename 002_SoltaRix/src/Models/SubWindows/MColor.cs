namespace SoltaRix.Models.SubWindows
{
    public class MColor
    {
    }
}
