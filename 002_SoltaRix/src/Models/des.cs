namespace SoltaRix.Models
{
    public class des
    {
    }
}
