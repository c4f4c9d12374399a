namespace SoltaRix.Models.SubWindows
{
    public class zdict
    {
    }
}
