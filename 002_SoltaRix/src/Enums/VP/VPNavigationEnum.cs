namespace SoltaRix.Enums.VP
{
    public enum VPNavigationEnum
    {
        SplitScreen,
        Visualizer,
        Whiteboard
    }
}
