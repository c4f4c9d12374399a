namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Shapes of the visualizer drawing tools.
    /// </summary>
    public enum VPShapeTypeEnum
    {
        StraightLine,
        VirtualLine,
        Arrow,
        TwoDirectionArrow,
        Rect,
        SolidRect,
        Ellipse,
        SolidEllipse,
        Triangle,
        SolidTriangle
    }
}
