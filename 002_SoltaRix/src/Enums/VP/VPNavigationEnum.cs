namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Modes of the visualizer panel.
    /// </summary>
    public enum VPNavigationEnum
    {
        Visualizer,
        Whiteboard,
        SplitScreen
    }
}
