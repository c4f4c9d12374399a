namespace SoltaRix.Models
{
    public class BaseOptionModel
    {
    }
}
