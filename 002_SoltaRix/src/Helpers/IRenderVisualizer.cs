namespace SoltaRix.Helpers
{
    public interface IRenderVisualizer
    {
    }
}
