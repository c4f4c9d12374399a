namespace SoltaRix.Models.SubWindows
{
    public class exchange
    {
    }
}
