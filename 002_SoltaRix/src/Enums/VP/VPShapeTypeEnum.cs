namespace SoltaRix.Enums.VP
{
    public enum VPShapeTypeEnum
    {
        Arrow,
        Ellipse,
        Rect,
        SolidEllipse,
        SolidRect,
        SolidTriangle,
        StraightLine,
        Triangle,
        TwoDirectionArrow,
        VirtualLine
    }
}
