using System.Runtime.InteropServices;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// A point as the image SDK passes it (two 32-bit integers).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MPoint
    {
        public int X;

        public int Y;
    }
}
