namespace SoltaRix.ViewModels.Visualizer
{
    /// <summary>
    /// Marks the view models that offer the capture size options of the visualizer. Nothing is
    /// called through it, so it declares no member: the visualizer navigation implements it
    /// without one.
    /// </summary>
    public interface ISizeOptionModel
    {
    }
}
