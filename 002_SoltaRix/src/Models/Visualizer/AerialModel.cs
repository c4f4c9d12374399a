namespace SoltaRix.Models.Visualizer
{
    public class AerialModel
    {
    }
}
