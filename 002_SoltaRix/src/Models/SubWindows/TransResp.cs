namespace SoltaRix.Models.SubWindows
{
    public class TransResp
    {
    }
}
