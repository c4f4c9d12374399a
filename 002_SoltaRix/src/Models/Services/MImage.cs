using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// The head of an image of the image SDK, read from the image pointer: 24-bit BGR pixels,
    /// Step bytes a row.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MImage
    {
        public int Width;

        public int Height;

        public int Channels;

        public int Step;

        public IntPtr Data;
    }
}
