// Stand-in for the maker's native vision algorithms (hand detection, desktop detection, the
// handwriting frame filter). They need the maker's engine, which is not part of this build: each
// call reports that it is unavailable, finds nothing and leaves the frame as it is.
using LanleVel.Log;
using System;
using System.Text;

namespace SoltaRix.Helpers.Algorithms
{
    /// <summary>
    /// Vision algorithms run on camera frames (BGR, channels bytes a pixel).
    /// </summary>
    public static class AlgorithmHelper
    {
        private static bool isUnavailableLogged;

        /// <summary>
        /// Would find a hand and write "x1,y1,x2,y2" into result; unavailable, so 0 (no hand).
        /// </summary>
        public static int Hand_detection(IntPtr data, int width, int height, int channels, StringBuilder result)
        {
            LogUnavailable();
            return 0;
        }

        /// <summary>
        /// Would write the rectangles of the documents on the desk into result; unavailable, so
        /// result is left empty and 0 returned.
        /// </summary>
        public static int Desktop_detection(IntPtr data, int width, int height, int channels, StringBuilder result)
        {
            LogUnavailable();
            return 0;
        }

        /// <summary>
        /// Would prepare the frame for handwriting capture in place; unavailable, so the frame is
        /// left as it is and 0 returned.
        /// </summary>
        public static int Hand_writing(IntPtr data, int width, int height, int channels)
        {
            LogUnavailable();
            return 0;
        }

        /// <summary>
        /// Says once in the log that the algorithms are not available (they are called a frame at
        /// a time).
        /// </summary>
        private static void LogUnavailable()
        {
            if (isUnavailableLogged)
                return;
            isUnavailableLogged = true;
            LogHelper.LogInfo("AlgorithmHelper: the vision algorithms are not part of this build; detection finds nothing");
        }
    }
}
