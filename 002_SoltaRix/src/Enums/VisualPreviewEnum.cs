namespace SoltaRix.Enums
{
    public enum VisualPreviewEnum
    {
        LeftRightSplit,
        Normal,
        SameFourSplit,
        SameThreeSplit,
        TopBottomSplit,
        UnSameFourSplit,
        UnSameThreeSplit
    }
}
