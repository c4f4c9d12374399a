namespace SoltaRix.Models.SubWindows
{
    public class edict
    {
    }
}
