/*
 * Names the drawing tools; values are implicit, counted from zero in declaration order, so
 * inserting a member renumbers every later one.
 */
namespace SoltaRix.Enums
{
    /// <summary>
    /// Drawing tools.
    /// </summary>
    public enum DrawTypeEnum
    {
        /// <summary>
        /// Zero, the default.
        /// </summary>
        None,
        Move,
        Select,
        Pencil,
        HighLighterPen,
        DisppearPen,
        Eraser,
        InputText,
        StraightLine,
        VirtualLine,
        Arrow,
        TwoDirectionArrow,
        Rectangle,
        SolidRect,
        Ellipse,
        SolidEllipse,
        Triangle,
        SolidTriangle,
        FigTrans,
        CallBack,
        Clear
    }
}
