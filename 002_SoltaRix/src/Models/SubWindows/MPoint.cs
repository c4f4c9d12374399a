namespace SoltaRix.Models.SubWindows
{
    public class MPoint
    {
    }
}
