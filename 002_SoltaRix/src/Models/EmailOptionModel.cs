namespace SoltaRix.Models
{
    public class EmailOptionModel
    {
    }
}
