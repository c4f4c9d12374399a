namespace SoltaRix.Models.Visualizer
{
    public class VisualPIPCameraModel
    {
    }
}
