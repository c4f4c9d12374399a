namespace SoltaRix.Models
{
    public class HotKeyModel
    {
    }
}
