namespace SoltaRix.Models.SubWindows
{
    public class result_dict
    {
    }
}
