namespace SoltaRix.ViewModels.Visualizer
{
    public interface ISizeOptionModel
    {
    }
}
