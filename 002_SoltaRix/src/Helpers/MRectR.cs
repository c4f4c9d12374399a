using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// A rotated rectangle as the camera and image SDKs pass it: centre, size and angle in
    /// degrees.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MRectR
    {
        public float m_fCenterX;

        public float m_fCenterY;

        public float m_fWidth;

        public float m_fHeight;

        public float m_fAngle;
    }
}
