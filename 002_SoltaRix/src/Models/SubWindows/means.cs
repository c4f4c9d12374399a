namespace SoltaRix.Models.SubWindows
{
    public class means
    {
    }
}
