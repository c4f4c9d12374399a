namespace SoltaRix.Models
{
    public class OpenChineseModel
    {
    }
}
