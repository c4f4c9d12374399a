namespace SoltaRix.Models.Services
{
    public class TimingOptionModel
    {
    }
}
