using System;

namespace SoltaRix.Models
{
    /// <summary>
    /// A copied RGB frame of a device: the unmanaged buffer, its size in bytes and the frame size.
    /// </summary>
    public class CopyFrameModel
    {
        public IntPtr Data { get; set; }

        public int DataSize { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
