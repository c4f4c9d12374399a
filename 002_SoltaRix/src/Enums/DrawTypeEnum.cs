namespace SoltaRix.Enums
{
    public enum DrawTypeEnum
    {
        Arrow,
        DisppearPen,
        Ellipse,
        Eraser,
        FigTrans,
        HighLighterPen,
        InputText,
        Move,
        Pencil,
        Rectangle,
        Select,
        SolidEllipse,
        SolidRect,
        SolidTriangle,
        StraightLine,
        Triangle,
        TwoDirectionArrow,
        VirtualLine
    }
}
