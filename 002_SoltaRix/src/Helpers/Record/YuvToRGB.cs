/*
 * Converts raw YUV frames in planar, semi-planar and packed layouts into RGB. Each converter walks
 * the output row by row and finds the offsets of each pixel's luma and chroma samples for its
 * layout. It then applies the same fixed coefficients, inline in I420ToRGB and through yuvTorgb in
 * the others. Every result is an int array of width*height*3 values in R, G, B order, each clamped
 * to 0..255. A source shorter than the layout needs throws IndexOutOfRangeException.
 */
namespace SoltaRix.Helpers.Record
{
    /// <summary>
    /// Byte triple returned by yuvTorgb for one pixel.
    /// </summary>
    public class RGB
    {
        public byte r, g, b;
    }

    public class YuvToRGB
    {
        /// <summary>
        /// Offsets of each channel within a pixel's three-int group in the output array.
        /// </summary>
        private static int R = 0, G = 1, B = 2;


        /// <summary>
        /// Expects a full Y plane followed by two quarter-size chroma planes starting at frameSize
        /// and frameSize*5/4. For example, width 4 and height 2 put them at 8 and 10, so the pixel
        /// at row 1, column 3 reads chroma at 9 and 11.
        /// </summary>
        public static int[] I420ToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            int j = frameSize;
            int u = frameSize / 4 + frameSize;
            var rgb = new int[(frameSize * 3)];
            for (int i = 0; i < height; i++)
            {
                int yp = (i * width);
                int ju = (((i / 2)) * ((width / 2)));
                int j1 = j + ju;
                int u1 = u + ju;
                for (int k = 0; k < width; k++)
                {
                    int y1 = (yp + k);
                    int jj = j1 + (k / 2);
                    int uu = u1 + (k / 2);
                    int t = y1 * 3;

                    // The second plane (uu) is V and drives red; the first plane (jj) is U and
                    // drives blue below, with the same coefficients as yuvTorgb.
                    int j2 = (int)((double)(src[y1] & 255) + 1.4075 * ((double)(src[uu] & 255) - 128.0));
                    // The int cast truncates before clamping; for example, Y=200 and V=255 give
                    // 200 + 178.75, truncated to 378 and clamped to 255.
                    rgb[t + R] = j2 < 0 ? 0 : (j2 > 255 ? 255 : j2);
                    j2 = (int)((double)(src[y1] & 255) - 0.3455 * ((double)(src[jj] & 255) - 128.0) - 0.7169 * ((double)(src[uu] & 255) - 128.0));
                    rgb[t + G] = j2 < 0 ? 0 : (j2 > 255 ? 255 : j2);
                    j2 = (int)((double)(src[y1] & 255) + 1.779 * ((double)(src[jj] & 255) - 128));
                    rgb[t + B] = j2 < 0 ? 0 : (j2 > 255 ? 255 : j2);
                }
            }
            return rgb;
        }

        /// <summary>
        /// Clamps in double before the byte cast truncates the fraction; neutral chroma of 128
        /// returns Y in all three channels, for example Y=100 gives (100,100,100).
        /// </summary>
        private static RGB yuvTorgb(byte Y, byte U, byte V)
        {
            RGB rgb = new RGB();
            double r = (double)(Y & 255) + 1.4075 * ((double)(V & 255) - 128.0);
            double g = (double)(Y & 255) - 0.3455 * ((double)(U & 255) - 128.0) - 0.7169 * ((double)(V & 255) - 128.0);
            double b = (double)(Y & 255) + 1.779 * ((double)(U & 255) - 128);
            rgb.r = (byte)(r < 0 ? 0 : (r > 255 ? 255 : r));
            rgb.g = (byte)(g < 0 ? 0 : (g > 255 ? 255 : g));
            rgb.b = (byte)(b < 0 ? 0 : (b > 255 ? 255 : b));
            return rgb;
        }

        /// <summary>
        /// Chroma planes are half width and full height, so the second plane starts at
        /// frameSize*3/2 and row i starts at i*width/2. For width 4 and height 2 the planes start
        /// at 8 and 12, and row 1 adds 2. The first plane is passed as U.
        /// </summary>
        public static int[] YV16ToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            int j = frameSize;
            int u = frameSize / 2 + frameSize;
            int[] rgb = new int[(frameSize * 3)];
            for (int i = 0; i < height; i++)
            {
                int yp = (i * width);
                int ju = (((i * width / 2)));
                int j1 = j + ju;
                int u1 = u + ju;
                for (int k = 0; k < width; k++)
                {
                    int y1 = (yp + k);
                    int jj = j1 + (k / 2);
                    int uu = u1 + (k / 2);
                    int t = y1 * 3;
                    RGB rgbz = yuvTorgb(src[y1], src[jj], src[uu]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;
                }
            }
            return rgb;
        }

        /// <summary>
        /// Uses the same plane offsets as I420ToRGB but passes the second chroma plane as U and the
        /// first as V.
        /// </summary>
        public static int[] YV12ToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            int j = frameSize;
            int u = frameSize / 4 + frameSize;
            int[] rgb = new int[(frameSize * 3)];
            for (int i = 0; i < height; i++)
            {
                int yp = (i * width);
                int ju = (((i / 2)) * ((width / 2)));
                int j1 = j + ju;
                int u1 = u + ju;
                for (int k = 0; k < width; k++)
                {
                    int y1 = (yp + k);
                    int jj = j1 + (k / 2);
                    int uu = u1 + (k / 2);
                    int t = y1 * 3;
                    RGB rgbz = yuvTorgb(src[y1], src[uu], src[jj]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;
                }
            }
            return rgb;
        }

        /// <summary>
        /// Each row spans 2*width bytes in groups of four, Y0 U Y1 V, giving two pixels that share
        /// one chroma pair. Halving the byte offset gives the pixel index: with width 4, row 1,
        /// group 1, y1 = 12, so the pixel is 6 and t = 18.
        /// </summary>
        public static int[] YUY2ToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            var rgb = new int[(frameSize * 3)];
            int j = 2 * width;
            for (int i = 0; i < height; i++)
            {
                int yp = (i * j);
                for (int k = 0; k < j; k += 4)
                {
                    int y1 = (k + yp);
                    int jj = y1 + 2;
                    int uu = y1 + 1;
                    int vv = y1 + 3;
                    int t = ((y1 >> 1) * 3);
                    RGB rgbz = yuvTorgb(src[y1], src[uu], src[vv]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;

                    t += 3;
                    rgbz = yuvTorgb(src[jj], src[uu], src[vv]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;

                }
            }
            return rgb;
        }

        /// <summary>
        /// The byte order is U Y0 V Y1, so y1 indexes U, jj indexes Y0, vv indexes V and uu indexes
        /// the second luma.
        /// </summary>
        public static int[] UYVYToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            var rgb = new int[(frameSize * 3)];
            int j = 2 * width;
            for (int i = 0; i < height; i++)
            {
                int yp = (i * j);
                for (int k = 0; k < j; k += 4)
                {
                    int y1 = (k + yp);
                    int jj = y1 + 1;
                    int uu = y1 + 3;
                    int vv = y1 + 2;
                    int t = ((y1 >> 1) * 3);

                    RGB rgbz = yuvTorgb(src[jj], src[y1], src[vv]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;

                    t += 3;
                    rgbz = yuvTorgb(src[uu], src[y1], src[vv]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;

                }
            }
            return rgb;
        }

        /// <summary>
        /// One interleaved chroma plane follows Y, and each of its rows of width bytes serves two
        /// image rows. The even byte is passed as V and the odd byte as U.
        /// </summary>
        public static int[] NV21ToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            int j = frameSize;
            var rgb = new int[(frameSize * 3)];
            for (int i = 0; i < height; i++)
            {
                int yp = i * width;
                int ju = (i / 2) * width;
                int j1 = j + ju;
                for (int k = 0; k < width; k++)
                {
                    int y1 = yp + k;
                    // Pixels k and k+1 share the chroma pair that starts at the even byte k & ~1.
                    int jj = j1 + (k & ~1);
                    int uu = jj + 1;
                    int t = y1 * 3;

                    RGB rgbz = yuvTorgb(src[y1], src[uu], src[jj]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;
                }
            }
            return rgb;
        }

        /// <summary>
        /// Same layout as NV21ToRGB, but the even chroma byte is U and the odd byte is V.
        /// </summary>
        public static int[] NV12ToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            int j = frameSize;
            var rgb = new int[(frameSize * 3)];
            for (int i = 0; i < height; i++)
            {
                int yp = i * width;
                int ju = (i / 2) * width;
                int j1 = j + ju;
                for (int k = 0; k < width; k++)
                {
                    int y1 = yp + k;
                    // For example, k = 5 rounds down to offset 4, the pair shared with pixel 4.
                    int jj = j1 + (k & ~1);
                    int uu = jj + 1;
                    int t = y1 * 3;

                    RGB rgbz = yuvTorgb(src[y1], src[jj], src[uu]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;
                }
            }
            return rgb;
        }

        /// <summary>
        /// Every image row has its own interleaved chroma row, since ju = i*width, so the chroma
        /// plane is as large as Y. The even byte is U.
        /// </summary>
        public static int[] NV16ToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            int j = frameSize;
            var rgb = new int[(frameSize * 3)];
            for (int i = 0; i < height; i++)
            {
                int yp = i * width;
                int ju = (i * width);
                int j1 = j + ju;
                for (int k = 0; k < width; k++)
                {
                    int y1 = yp + k;
                    int jj = j1 + (k & ~1);
                    int uu = jj + 1;
                    int t = y1 * 3;

                    RGB rgbz = yuvTorgb(src[y1], src[jj], src[uu]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;
                }
            }
            return rgb;
        }

        /// <summary>
        /// Same layout as NV16ToRGB with the chroma bytes swapped: the even byte is V.
        /// </summary>
        public static int[] NV61ToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            int j = frameSize;
            var rgb = new int[(frameSize * 3)];
            for (int i = 0; i < height; i++)
            {
                int yp = i * width;
                int ju = (i * width);
                int j1 = j + ju;
                for (int k = 0; k < width; k++)
                {
                    int y1 = yp + k;
                    int jj = j1 + (k & ~1);
                    int uu = jj + 1;
                    int t = y1 * 3;

                    RGB rgbz = yuvTorgb(src[y1], src[uu], src[jj]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;
                }
            }
            return rgb;
        }

        /// <summary>
        /// The byte order is Y0 V Y1 U, so vv indexes V at +1, jj indexes the second luma at +2 and
        /// uu indexes U at +3.
        /// </summary>
        public static int[] YVYUToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            var rgb = new int[frameSize * 3];
            int j = 2 * width;
            for (int i = 0; i < height; i++)
            {
                int yp = (i * j);
                for (int k = 0; k < j; k += 4)
                {
                    int y1 = (k + yp);
                    int jj = y1 + 2;
                    int uu = y1 + 3;
                    int vv = y1 + 1;
                    int t = ((y1 >> 1) * 3);

                    RGB rgbz = yuvTorgb(src[y1], src[uu], src[vv]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;

                    t += 3;
                    rgbz = yuvTorgb(src[jj], src[uu], src[vv]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;
                }
            }
            return rgb;
        }

        /// <summary>
        /// The byte order is V Y0 U Y1, so y1 indexes V, jj indexes Y0, vv indexes U and uu indexes
        /// the second luma.
        /// </summary>
        public static int[] VYUYToRGB(byte[] src, int width, int height)
        {
            int frameSize = width * height;
            var rgb = new int[(frameSize * 3)];
            int j = 2 * width;
            for (int i = 0; i < height; i++)
            {
                int yp = (i * j);
                for (int k = 0; k < j; k += 4)
                {
                    int y1 = (k + yp);
                    int jj = y1 + 1;
                    int uu = y1 + 3;
                    int vv = y1 + 2;
                    int t = ((y1 >> 1) * 3);

                    RGB rgbz = yuvTorgb(src[jj], src[vv], src[y1]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;

                    t += 3;
                    rgbz = yuvTorgb(src[uu], src[vv], src[y1]);
                    rgb[t + R] = rgbz.r;
                    rgb[t + G] = rgbz.g;
                    rgb[t + B] = rgbz.b;
                }
            }
            return rgb;
        }
    }
}
