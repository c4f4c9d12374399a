using System.Runtime.InteropServices;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// The pointed text line handed to the SDK's text segmentation: up to 5000 points, of which
    /// TopCount are used.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MBookInfo
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5000)]
        public MPoint[] Top;

        public int TopCount;
    }
}
