namespace SoltaRix.Models.SubWindows
{
    public class zhMeans
    {
    }
}
