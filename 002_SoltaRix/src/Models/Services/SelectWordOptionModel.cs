namespace SoltaRix.Models.Services
{
    public class SelectWordOptionModel
    {
    }
}
