using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Writes picture files into one PDF (a page a picture, stored as JPEG) or one multi-page
    /// TIFF.
    /// </summary>
    public static class PdfTifCreateHelper
    {
        #region PDF

        /// <summary>
        /// Writes the pictures into a PDF at pdfPath, a page each, sized by the picture's
        /// resolution (96 dpi when it has none) and stored as JPEG of quality (1-100). Pictures
        /// that cannot be read are left out; false when none could be written.
        /// </summary>
        public static bool PDF_Image_Create(List<string> imagePaths, string pdfPath, int quality)
        {
            try
            {
                List<PdfImage> images = new List<PdfImage>();
                foreach (string path in imagePaths ?? new List<string>())
                {
                    PdfImage image = ReadImage(path, quality);
                    if (image != null)
                        images.Add(image);
                }
                if (images.Count == 0)
                    return false;
                string dir = Path.GetDirectoryName(pdfPath);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                using (FileStream stream = new FileStream(pdfPath, FileMode.Create, FileAccess.Write))
                {
                    WritePdf(stream, images);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// A picture as a PDF page needs it: JPEG bytes, pixel size, page size in points.
        /// </summary>
        private class PdfImage
        {
            public byte[] Jpeg;
            public int Width;
            public int Height;
            public double PageWidth;
            public double PageHeight;
        }

        private static PdfImage ReadImage(string path, int quality)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            try
            {
                using (MemoryStream source = new MemoryStream(File.ReadAllBytes(path)))
                using (Bitmap bitmap = new Bitmap(source))
                using (Bitmap rgb = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb))
                {
                    using (Graphics graphics = Graphics.FromImage(rgb))
                    {
                        graphics.Clear(Color.White);
                        graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);
                    }
                    ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    using (MemoryStream target = new MemoryStream())
                    {
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, quality)));
                        rgb.Save(target, jpeg, parameters);
                        double dpiX = bitmap.HorizontalResolution > 1 ? bitmap.HorizontalResolution : 96;
                        double dpiY = bitmap.VerticalResolution > 1 ? bitmap.VerticalResolution : 96;
                        return new PdfImage
                        {
                            Jpeg = target.ToArray(),
                            Width = bitmap.Width,
                            Height = bitmap.Height,
                            PageWidth = bitmap.Width * 72.0 / dpiX,
                            PageHeight = bitmap.Height * 72.0 / dpiY
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("PDF page " + path + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Objects: 1 catalog, 2 page tree, then for page i: 3+3i page, 4+3i contents, 5+3i image.
        /// </summary>
        private static void WritePdf(Stream stream, List<PdfImage> images)
        {
            List<long> offsets = new List<long>();
            Action<string> write = text =>
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                stream.Write(bytes, 0, bytes.Length);
            };
            Action<int> begin = number =>
            {
                while (offsets.Count < number)
                    offsets.Add(0);
                offsets[number - 1] = stream.Position;
                write(number + " 0 obj\n");
            };
            Func<double, string> number2 = value => value.ToString("0.##", CultureInfo.InvariantCulture);

            write("%PDF-1.4\n");
            begin(1);
            write("<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
            begin(2);
            write("<< /Type /Pages /Count " + images.Count + " /Kids [" + string.Join(" ", images.Select((img, i) => (3 + 3 * i) + " 0 R")) + "] >>\nendobj\n");
            for (int i = 0; i < images.Count; i++)
            {
                PdfImage image = images[i];
                int page = 3 + 3 * i;
                string content = "q " + number2(image.PageWidth) + " 0 0 " + number2(image.PageHeight) + " 0 0 cm /Im0 Do Q\n";
                begin(page);
                write("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + number2(image.PageWidth) + " " + number2(image.PageHeight) + "] /Resources << /XObject << /Im0 " + (page + 2) + " 0 R >> >> /Contents " + (page + 1) + " 0 R >>\nendobj\n");
                begin(page + 1);
                write("<< /Length " + content.Length + " >>\nstream\n" + content + "endstream\nendobj\n");
                begin(page + 2);
                write("<< /Type /XObject /Subtype /Image /Width " + image.Width + " /Height " + image.Height + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length " + image.Jpeg.Length + " >>\nstream\n");
                stream.Write(image.Jpeg, 0, image.Jpeg.Length);
                write("\nendstream\nendobj\n");
            }
            long xref = stream.Position;
            write("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                write(offset.ToString("0000000000", CultureInfo.InvariantCulture) + " 00000 n \n");
            write("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
        }

        #endregion PDF

        #region TIFF

        /// <summary>
        /// Writes the pictures into one multi-page TIFF (LZW) at tifPath. False when none could be
        /// written.
        /// </summary>
        public static bool TIFCreate(List<string> imagePaths, string tifPath)
        {
            List<Bitmap> pages = new List<Bitmap>();
            try
            {
                foreach (string path in imagePaths ?? new List<string>())
                {
                    if (string.IsNullOrEmpty(path) || !File.Exists(path))
                        continue;
                    using (MemoryStream source = new MemoryStream(File.ReadAllBytes(path)))
                    using (Bitmap bitmap = new Bitmap(source))
                    {
                        Bitmap page = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
                        if (bitmap.HorizontalResolution > 0 && bitmap.VerticalResolution > 0)
                            page.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
                        using (Graphics graphics = Graphics.FromImage(page))
                        {
                            graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);
                        }
                        pages.Add(page);
                    }
                }
                if (pages.Count == 0)
                    return false;
                string dir = Path.GetDirectoryName(tifPath);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                ImageCodecInfo tiff = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Tiff.Guid);
                using (EncoderParameters parameters = new EncoderParameters(2))
                {
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionLZW);
                    parameters.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                    pages[0].Save(tifPath, tiff, parameters);
                    parameters.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                    for (int i = 1; i < pages.Count; i++)
                        pages[0].SaveAdd(pages[i], parameters);
                    parameters.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.Flush);
                    pages[0].SaveAdd(parameters);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
            finally
            {
                foreach (Bitmap page in pages)
                    page.Dispose();
            }
        }

        #endregion TIFF
    }
}
