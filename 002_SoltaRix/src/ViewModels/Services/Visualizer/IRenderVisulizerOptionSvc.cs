namespace SoltaRix.ViewModels.Services.Visualizer
{
    public interface IRenderVisulizerOptionSvc
    {
    }
}
