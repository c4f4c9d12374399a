namespace SoltaRix.Models.VisualizerPanel
{
    public class VisualizerParameterModel
    {
    }
}
