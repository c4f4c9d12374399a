using System.Runtime.InteropServices;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// A drawing colour as the image SDK takes it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MColor
    {
        public int m_nR;

        public int m_nG;

        public int m_nB;
    }
}
