// Stand-in for the Direct3D YUV renderer (namespace Renderer.Core). It is not rebuilt: it keeps
// the surface it was set up with and hands out an image source of that size, so DrawYUV's own
// rebuild-on-size-change logic runs; frames are not drawn.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Renderer.Core
{
    public class D3DImageSource
    {
        public ImageSource ImageSource { get; private set; }

        public bool SetupSurface(int width, int height, FrameFormat format)
        {
            if (width <= 0 || height <= 0)
                return false;
            ImageSource = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgr32, null);
            return true;
        }

        public void Render(IntPtr frame)
        {
            // Frames are not drawn (see the top of this file).
        }
    }
}
