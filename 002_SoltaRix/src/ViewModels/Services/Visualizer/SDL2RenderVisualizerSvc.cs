namespace SoltaRix.ViewModels.Services.Visualizer
{
    public class SDL2RenderVisualizerSvc
    {
    }
}
