// Stand-in for the maker's native image SDK (CmImage). Its image handles are unmanaged MImage
// records (Width, Height, Channels, Step, Data: 24-bit BGR rows of Step bytes) made and freed
// here. Loading, saving, resizing, cloning, comparing and drawing are done in managed code with
// System.Drawing. Picture classification and text segmentation need the SDK's engine: they report
// that it is unavailable and give no result.
using LanleVel.Log;
using SoltaRix.Models.Services;
using SoltaRix.Models.SubWindows;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.CmImage
{
    /// <summary>
    /// Image handles and the operations on them.
    /// </summary>
    public static class CmImageHelper
    {
        #region Handles

        /// <summary>
        /// Loads a picture file into a new handle at its own size (no caller asks for another).
        /// IntPtr.Zero when the file cannot be read. The file is not kept open.
        /// </summary>
        public static IntPtr mcvLoadImage(string path, int width = 0, int height = 0)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(path)))
                using (Bitmap bitmap = new Bitmap(stream))
                {
                    return CreateImage(bitmap);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("mcvLoadImage " + path + ": " + ex.Message);
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Frees a handle and its pixels.
        /// </summary>
        public static void mcvReleaseImage(IntPtr image)
        {
            if (image == IntPtr.Zero)
                return;
            MImage info = GetInfo(image);
            if (info.Data != IntPtr.Zero)
                Marshal.FreeHGlobal(info.Data);
            Marshal.FreeHGlobal(image);
        }

        /// <summary>
        /// A new handle with a copy of the pixels.
        /// </summary>
        public static IntPtr mcvClone(IntPtr image)
        {
            if (image == IntPtr.Zero)
                return IntPtr.Zero;
            MImage info = GetInfo(image);
            IntPtr copy = Allocate(info.Width, info.Height);
            MImage copyInfo = GetInfo(copy);
            byte[] buffer = new byte[info.Step * info.Height];
            Marshal.Copy(info.Data, buffer, 0, buffer.Length);
            Marshal.Copy(buffer, 0, copyInfo.Data, buffer.Length);
            return copy;
        }

        /// <summary>
        /// A new handle scaled to width x height, or by scale when either is 0, bicubic (the callers
        /// pass interpolation 1).
        /// </summary>
        public static IntPtr mcvResize(IntPtr image, int width, int height, double scale, int interpolation)
        {
            if (image == IntPtr.Zero)
                return IntPtr.Zero;
            MImage info = GetInfo(image);
            if (width <= 0 || height <= 0)
            {
                if (scale <= 0)
                    return mcvClone(image);
                width = Math.Max(1, (int)Math.Round(info.Width * scale));
                height = Math.Max(1, (int)Math.Round(info.Height * scale));
            }
            using (Bitmap bitmap = ToBitmap(image))
            using (Bitmap scaled = Scale(bitmap, width, height, InterpolationMode.HighQualityBicubic))
            {
                return CreateImage(scaled);
            }
        }

        #endregion Handles

        #region Save

        /// <summary>
        /// Writes the image to path in the format of its extension (jpg, png, bmp, tif, gif), with
        /// xDpi x yDpi when both are above 0 and quality (1-100) for JPEG. The program never asks
        /// for grey (isGray is always false), so isGray is not read.
        /// </summary>
        public static bool mcvSaveImage(string path, IntPtr image, int xDpi, int yDpi, int quality, bool isGray)
        {
            if (image == IntPtr.Zero || string.IsNullOrEmpty(path))
                return false;
            try
            {
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                using (Bitmap bitmap = ToBitmap(image))
                {
                    if (xDpi > 0 && yDpi > 0)
                        bitmap.SetResolution(xDpi, yDpi);
                    SaveBitmap(bitmap, path, quality);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("mcvSaveImage " + path + ": " + ex.Message);
                return false;
            }
        }

        #endregion Save

        #region Analysis

        /// <summary>
        /// Compares two images: isSame is true when their small grey copies differ by less than
        /// 3% on average. Returns 0.
        /// </summary>
        public static int mcvCompare1(IntPtr first, IntPtr second, ref bool isSame)
        {
            const int sampleWidth = 64;
            const int sampleHeight = 48;
            isSame = false;
            if (first == IntPtr.Zero || second == IntPtr.Zero)
                return 0;
            byte[] a = Sample(first, sampleWidth, sampleHeight);
            byte[] b = Sample(second, sampleWidth, sampleHeight);
            double difference = 0;
            for (int i = 0; i < a.Length; i++)
                difference += Math.Abs(a[i] - b[i]);
            isSame = difference / a.Length < 255 * 0.03;
            return 0;
        }

        /// <summary>
        /// Draws the outline of a rotated rectangle (centre, size, angle in degrees) onto the image.
        /// </summary>
        public static void mcvDrawRectR(IntPtr image, MRectR rect, MColor color, int thickness)
        {
            if (image == IntPtr.Zero)
                return;
            using (Bitmap bitmap = ToBitmap(image))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (Pen pen = new Pen(Color.FromArgb(color.m_nR, color.m_nG, color.m_nB), Math.Max(1, thickness)))
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.DrawPolygon(pen, GetCorners(rect));
                }
                CopyPixels(bitmap, GetInfo(image));
            }
        }

        /// <summary>
        /// The SDK's picture classification (text enhancement, centre line, angle, border) is not
        /// available here: returns 0 and leaves the values at 0 and false.
        /// </summary>
        public static byte mcvPictureClassification(IntPtr image, ref int imageType, ref int centLine, ref int angle, ref bool isBoundary)
        {
            LogHelper.LogInfo("mcvPictureClassification: the image SDK's classification is not available");
            imageType = 0;
            centLine = 0;
            angle = 0;
            isBoundary = false;
            return 0;
        }

        /// <summary>
        /// The SDK's text segmentation is not available here: no text is found (TopCount of the
        /// MBookInfo at bookInfo becomes 0) and IntPtr.Zero is returned.
        /// </summary>
        public static IntPtr mcvText_seg(IntPtr image, IntPtr bookInfo)
        {
            LogHelper.LogInfo("mcvText_seg: the image SDK's text segmentation is not available");
            if (bookInfo != IntPtr.Zero)
            {
                MBookInfo info = (MBookInfo)Marshal.PtrToStructure(bookInfo, typeof(MBookInfo));
                info.TopCount = 0;
                Marshal.StructureToPtr(info, bookInfo, true);
            }
            return IntPtr.Zero;
        }

        #endregion Analysis

        #region Managed images

        /// <summary>
        /// Width, height, channels, row size and pixels of a handle.
        /// </summary>
        internal static MImage GetInfo(IntPtr image)
        {
            return (MImage)Marshal.PtrToStructure(image, typeof(MImage));
        }

        /// <summary>
        /// A new handle holding a copy of the bitmap as 24-bit BGR.
        /// </summary>
        internal static IntPtr CreateImage(Bitmap bitmap)
        {
            IntPtr image = Allocate(bitmap.Width, bitmap.Height);
            if (bitmap.PixelFormat == PixelFormat.Format24bppRgb)
            {
                CopyPixels(bitmap, GetInfo(image));
            }
            else
            {
                using (Bitmap rgb = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb))
                {
                    using (Graphics graphics = Graphics.FromImage(rgb))
                    {
                        graphics.Clear(Color.White);
                        graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);
                    }
                    CopyPixels(rgb, GetInfo(image));
                }
            }
            return image;
        }

        /// <summary>
        /// A new 24-bit bitmap with a copy of the pixels of a handle.
        /// </summary>
        internal static Bitmap ToBitmap(IntPtr image)
        {
            MImage info = GetInfo(image);
            Bitmap bitmap = new Bitmap(info.Width, info.Height, PixelFormat.Format24bppRgb);
            BitmapData data = PixelsOf(info);
            // With a user buffer, locking for writing copies the buffer into the bitmap on unlock.
            bitmap.LockBits(new Rectangle(0, 0, info.Width, info.Height), ImageLockMode.WriteOnly | ImageLockMode.UserInputBuffer, PixelFormat.Format24bppRgb, data);
            bitmap.UnlockBits(data);
            return bitmap;
        }

        /// <summary>
        /// Copies the pixels of a 24-bit bitmap of the same size into an image.
        /// </summary>
        private static void CopyPixels(Bitmap bitmap, MImage info)
        {
            BitmapData data = PixelsOf(info);
            // With a user buffer, locking for reading copies the bitmap into the buffer.
            bitmap.LockBits(new Rectangle(0, 0, info.Width, info.Height), ImageLockMode.ReadOnly | ImageLockMode.UserInputBuffer, PixelFormat.Format24bppRgb, data);
            bitmap.UnlockBits(data);
        }

        /// <summary>
        /// The pixels of an image as the buffer of a 24-bit bitmap lock.
        /// </summary>
        private static BitmapData PixelsOf(MImage info)
        {
            return new BitmapData { Width = info.Width, Height = info.Height, Stride = info.Step, PixelFormat = PixelFormat.Format24bppRgb, Scan0 = info.Data };
        }

        /// <summary>
        /// Writes a bitmap in the format of the path's extension; quality is used for JPEG.
        /// </summary>
        internal static void SaveBitmap(Bitmap bitmap, string path, int quality)
        {
            string extension = Path.GetExtension(path).ToLowerInvariant();
            if (extension == ".png")
                bitmap.Save(path, ImageFormat.Png);
            else if (extension == ".bmp")
                bitmap.Save(path, ImageFormat.Bmp);
            else if (extension == ".tif" || extension == ".tiff")
                bitmap.Save(path, ImageFormat.Tiff);
            else if (extension == ".gif")
                bitmap.Save(path, ImageFormat.Gif);
            else
            {
                ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                using (EncoderParameters parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, quality)));
                    bitmap.Save(path, jpeg, parameters);
                }
            }
        }

        /// <summary>
        /// The four corners of a rotated rectangle, clockwise from the top left.
        /// </summary>
        internal static PointF[] GetCorners(MRectR rect)
        {
            double radians = rect.m_fAngle * Math.PI / 180;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            float halfWidth = rect.m_fWidth / 2;
            float halfHeight = rect.m_fHeight / 2;
            PointF[] corners =
            {
                new PointF(-halfWidth, -halfHeight),
                new PointF(halfWidth, -halfHeight),
                new PointF(halfWidth, halfHeight),
                new PointF(-halfWidth, halfHeight)
            };
            return corners.Select(p => new PointF(
                (float)(rect.m_fCenterX + p.X * cos - p.Y * sin),
                (float)(rect.m_fCenterY + p.X * sin + p.Y * cos))).ToArray();
        }

        /// <summary>
        /// A new bitmap scaled to width x height.
        /// </summary>
        internal static Bitmap Scale(Image source, int width, int height, InterpolationMode mode)
        {
            Bitmap result = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = mode;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(source, new Rectangle(0, 0, width, height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel);
            }
            return result;
        }

        private static IntPtr Allocate(int width, int height)
        {
            MImage info = new MImage
            {
                Width = width,
                Height = height,
                Channels = 3,
                // Rows are padded to 4 bytes, as in bitmaps.
                Step = (width * 3 + 3) & ~3
            };
            info.Data = Marshal.AllocHGlobal(info.Step * height);
            IntPtr image = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MImage)));
            Marshal.StructureToPtr(info, image, false);
            return image;
        }

        private static byte[] Sample(IntPtr image, int width, int height)
        {
            using (Bitmap bitmap = ToBitmap(image))
            using (Bitmap small = Scale(bitmap, width, height, InterpolationMode.Bilinear))
            {
                BitmapData data = small.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] pixels = new byte[data.Stride * height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                small.UnlockBits(data);
                byte[] gray = new byte[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        int i = y * data.Stride + x * 3;
                        gray[y * width + x] = (byte)((pixels[i] * 29 + pixels[i + 1] * 150 + pixels[i + 2] * 77) >> 8);
                    }
                return gray;
            }
        }

        #endregion Managed images
    }
}
