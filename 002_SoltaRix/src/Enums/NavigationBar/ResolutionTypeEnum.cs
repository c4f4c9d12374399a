namespace SoltaRix.Enums.NavigationBar
{
    /// <summary>
    /// Which resolution list a navigation uses.
    /// </summary>
    public enum ResolutionTypeEnum
    {
        Normal,
        VisualizerType,
        VideoCapture
    }
}
