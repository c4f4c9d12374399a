/*
 * Holds shared static sizes for toolbar buttons, title bar, list items and content buttons that
 * other code reads. InitCtrSize multiplies each size in place by winRate. Because winRate is 1,
 * every size keeps its initial value.
 */
using SoltaRix.Helpers;
using System;
using System.Windows;

namespace SoltaRix.Services.VisualizerNavigation
{
    public class CtrSizeSvc
    {
        public static double ToolBarVBtnWidth = 34;
        public static double ToolBarVBtnHeight = 34;
        public static double LeftToolBarWidth = 40;
        public static double TitleBarHeight = 32;
        public static double BootomFucBtnWidth = 40;
        public static double BootomFucBtnHeight = 40;
        public static double WhiteBorderBtnWidth = 40;
        public static double WhiteBorderBtnHeight = 40;
        public static double TitleFontSize = 18;

        public static double SHBtnHeight = 26;
        public static double SHBtnWidth = 30;
        public static double QuitBtnColWidth = 58;

        public static double ListItemWidth = 156;
        public static double ListItemHeight = 105;

        public static double ContentBtnWidth = 80;
        public static double ContentBtnHeight = 26;
        public static void InitCtrSize(IntPtr winHandle, int designWidth, int designHeight)
        {
            // The sizes are multiplied in place, so any factor other than 1 would compound on
            // every call. For example, 34 scaled by 1.5 twice gives 76.5.
            double winRate = 1;

            ToolBarVBtnWidth *= winRate;
            ToolBarVBtnHeight *= winRate;
            ToolBarVBtnHeight *= winRate;
            BootomFucBtnWidth *= winRate;
            BootomFucBtnHeight *= winRate;
            WhiteBorderBtnWidth *= winRate;
            WhiteBorderBtnHeight *= winRate;
            LeftToolBarWidth *= winRate;
            TitleBarHeight *= winRate;
            TitleFontSize *= winRate;

            SHBtnHeight *= winRate;
            SHBtnWidth *= winRate;
            QuitBtnColWidth *= winRate;

            ListItemWidth *= winRate;
            ListItemHeight *= winRate;

            ContentBtnWidth  *= winRate;
            ContentBtnHeight *= winRate;
        }
    }
}
