namespace SoltaRix.Models.Services
{
    public class IDCardParameterModel
    {
    }
}
