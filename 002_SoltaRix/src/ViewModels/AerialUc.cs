namespace SoltaRix.ViewModels
{
    public class AerialUc
    {
    }
}
