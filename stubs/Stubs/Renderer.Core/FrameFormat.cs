// Stand-in for the Direct3D renderer's frame formats (namespace Renderer.Core).
namespace Renderer.Core
{
    public enum FrameFormat
    {
        IYUV,
        NV12
    }
}
