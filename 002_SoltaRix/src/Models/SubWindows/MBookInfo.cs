namespace SoltaRix.Models.SubWindows
{
    public class MBookInfo
    {
    }
}
