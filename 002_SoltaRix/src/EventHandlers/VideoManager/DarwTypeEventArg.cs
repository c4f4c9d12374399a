using SoltaRix.Enums;
using System;
using System.Windows.Media;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The drawing tool or its settings changed.
    /// </summary>
    public class DarwTypeEventArg : EventArgs
    {
        public DrawTypeEnum DrawType { get; set; }

        /// <summary>
        /// Null keeps the current colour.
        /// </summary>
        public SolidColorBrush DrawColor { get; set; }

        /// <summary>
        /// 0 keeps the current width.
        /// </summary>
        public double DrawSize { get; set; }

        /// <summary>
        /// Null keeps the current font.
        /// </summary>
        public FontFamily CurFontFamily { get; set; }

        public bool IsBold { get; set; }

        public bool IsItalics { get; set; }

        public bool IsUnderLine { get; set; }

        /// <summary>
        /// Time before a disappearing stroke fades.
        /// </summary>
        public int DisappearTime { get; set; }
    }
}
