namespace SoltaRix.Enums.NavigationBar
{
    public enum ResolutionTypeEnum
    {
        Normal,
        VisualizerType
    }
}
