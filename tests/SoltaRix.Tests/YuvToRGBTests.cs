using SoltaRix.Helpers.Record;
using Xunit;

namespace SoltaRix.Tests
{
    public class YuvToRGBTests
    {
        // Y=100, U=128, V=200 must give R=201, G=48, B=100 (R = Y + 1.4075(V-128),
        // G = Y - 0.3455(U-128) - 0.7169(V-128), B = Y + 1.779(U-128)).
        private static readonly int[] Colour = { 201, 48, 100 };
        private static readonly int[] Grey = { 100, 100, 100 };

        [Fact]
        public void I420_reads_U_then_V_planes_into_R_G_B()
        {
            // 2x2 frame: four Y samples, then one U and one V sample.
            byte[] frame = { 100, 100, 100, 100, 128, 200 };

            int[] rgb = YuvToRGB.I420ToRGB(frame, 2, 2);

            Assert.Equal(12, rgb.Length);
            Assert.Equal(Colour, rgb.PixelAt(0));
            Assert.Equal(Colour, rgb.PixelAt(9));
        }

        [Fact]
        public void NV12_gives_each_pixel_pair_its_own_UV_pair()
        {
            // 4x2 frame: eight Y samples, then the interleaved chroma row U0 V0 U1 V1.
            byte[] frame = { 100, 100, 100, 100, 100, 100, 100, 100, 128, 128, 128, 200 };

            int[] rgb = YuvToRGB.NV12ToRGB(frame, 4, 2);

            Assert.Equal(Grey, rgb.PixelAt(0));
            Assert.Equal(Grey, rgb.PixelAt(3));
            Assert.Equal(Colour, rgb.PixelAt(6));
            Assert.Equal(Colour, rgb.PixelAt(9));
            Assert.Equal(Colour, rgb.PixelAt(18));
        }

        [Fact]
        public void YUY2_packs_two_pixels_in_four_bytes()
        {
            // 2x1 frame: Y0 U Y1 V.
            byte[] frame = { 100, 128, 100, 200 };

            int[] rgb = YuvToRGB.YUY2ToRGB(frame, 2, 1);

            Assert.Equal(new[] { 201, 48, 100, 201, 48, 100 }, rgb);
        }
    }

    internal static class PixelExtensions
    {
        public static int[] PixelAt(this int[] rgb, int offset)
        {
            return new[] { rgb[offset], rgb[offset + 1], rgb[offset + 2] };
        }
    }
}
