namespace SoltaRix.Models.SubWindows
{
    public class parts
    {
    }
}
