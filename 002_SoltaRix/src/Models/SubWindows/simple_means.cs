namespace SoltaRix.Models.SubWindows
{
    public class simple_means
    {
    }
}
