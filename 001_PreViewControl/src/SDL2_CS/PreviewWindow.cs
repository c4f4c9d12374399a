/*
 * Declares enums for preview pixel formats and screen split layouts.
 */
using System.Windows.Forms;
using PreViewControl.EventHandlers;

namespace PreViewControl.SDL2_CS
{
    public enum PreViewType
    {
        RGB,
        YUV2,
        YUV420
    };

    /// <summary>
    /// Members take default numbering from zero, so Normal is 0, the default for an unset field,
    /// and UnSameFourSplit is 6.
    /// </summary>
    public enum ScreenSplitType
    {
        Normal,
        LeftRightSplit,
        TopBottomSplit,
        SameThreeSplit,
        UnSameThreeSplit,
        SameFourSplit,
        UnSameFourSplit,
    }

}
