using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Models;

namespace SoltaRix.Services.Windows
{
    /// <summary>
    /// Draws 24-bit BGR frames into a WriteableBitmap.
    /// </summary>
    public class VideoManagerServiceDrawFrameBGR24 : IVideoManagerServiceDrawFrame
    {
        #region IVideoManagerServiceDrawFrame
        /// <summary>
        /// Allocates the frame copy buffer and a BGR24 bitmap of the frame size.
        /// </summary>
        public void InitFrame(int width, int height, int size, FrameModel frameModel)
        {
            if (frameModel._tempImageMemory != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(frameModel._tempImageMemory);
                frameModel._tempImageMemory = IntPtr.Zero;
            }
            frameModel._tempImageMemory = Marshal.AllocHGlobal(size);
            frameModel._widthStep = width * 3;
            frameModel._rect = new Int32Rect(0, 0, width, height);
            frameModel._videoFrame = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgr24, null);
        }

        /// <summary>
        /// Writes the frame pixels into the bitmap built by InitFrame.
        /// </summary>
        public void DrawFrame(IntPtr src, int width, int height, int size, FrameModel frameModel)
        {
            WriteableBitmap bitmap = frameModel._videoFrame as WriteableBitmap;
            if (bitmap == null || src == IntPtr.Zero)
                return;
            bitmap.WritePixels(frameModel._rect, src, size, frameModel._widthStep);
        }
        #endregion
    }
}
