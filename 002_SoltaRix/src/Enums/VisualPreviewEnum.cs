namespace SoltaRix.Enums
{
    /// <summary>
    /// Preview layouts of the visualizer.
    /// </summary>
    public enum VisualPreviewEnum
    {
        Normal,
        LeftRightSplit,
        TopBottomSplit,
        SameThreeSplit,
        UnSameThreeSplit,
        SameFourSplit,
        UnSameFourSplit
    }
}
