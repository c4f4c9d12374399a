using System;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.Models
{
    /// <summary>
    /// The preview drawing state of a device: the copy buffer of the last frame, the bitmap it is
    /// drawn into with its area and row size, and the frame sizes that tell when to rebuild them.
    /// </summary>
    public class FrameModel
    {
        /// <summary>
        /// Unmanaged copy of the last frame.
        /// </summary>
        public IntPtr _tempImageMemory;

        /// <summary>
        /// Bitmap the frames are drawn into.
        /// </summary>
        public ImageSource _videoFrame;

        /// <summary>
        /// Area of the bitmap a frame covers.
        /// </summary>
        public Int32Rect _rect;

        /// <summary>
        /// Bytes of one row of a frame.
        /// </summary>
        public int _widthStep;

        /// <summary>
        /// Byte size of the current frame.
        /// </summary>
        public int _currentSize;

        /// <summary>
        /// Byte size the buffer and bitmap were made for.
        /// </summary>
        public int _lastSize;
    }
}
