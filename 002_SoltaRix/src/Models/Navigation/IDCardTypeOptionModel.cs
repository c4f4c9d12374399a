namespace SoltaRix.Models.Navigation
{
    public class IDCardTypeOptionModel
    {
    }
}
