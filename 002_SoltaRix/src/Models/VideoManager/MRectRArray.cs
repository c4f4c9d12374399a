using System.Runtime.InteropServices;
using SoltaRix.Helpers;

namespace SoltaRix.Models.VideoManager
{
    /// <summary>
    /// The crop rectangles the camera SDK reports for the preview; the first m_nCount are valid.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MRectRArray
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public MRectR[] m_rectR = new MRectR[64];

        public int m_nCount;
    }
}
