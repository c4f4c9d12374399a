namespace SoltaRix.Models.SubWindows
{
    public class exp
    {
    }
}
