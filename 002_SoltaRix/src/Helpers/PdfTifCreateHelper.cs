/*
 * Builds one output document from a list of picture paths: either a PDF, one page per picture, or
 * a multi-page LZW TIFF. The PDF path goes through ReadJpeg, which re-encodes each picture as JPEG
 * and works out its page size in points; pictures that cannot be found or read are skipped. The
 * TIFF path loads every picture up front and writes them all as frames of one file. Both methods
 * return false rather than throw: on an exception, or when no picture produced a page.
 */
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using SoltaRix.Helpers.ImageManager;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Writes picture files into one PDF (a page a picture, stored as JPEG, through PDFsharp) or
    /// one multi-page TIFF (through System.Drawing).
    /// </summary>
    public static class PdfTifCreateHelper
    {
        #region PDF

        /// <summary>
        /// Writes the pictures into a PDF at pdfPath (through PDFsharp), a page each, sized by the
        /// picture's resolution (96 dpi when it has none) and stored as JPEG of quality (1-100).
        /// Pictures that cannot be read are left out; false when none could be written.
        /// </summary>
        public static bool PDF_Image_Create(List<string> imagePaths, string pdfPath, int quality)
        {
            // Each XImage is kept here rather than disposed per page, so it stays alive until the
            // finally block, after the document has been saved and closed.
            List<XImage> images = new List<XImage>();
            try
            {
                using (PdfDocument document = new PdfDocument())
                {
                    // A null list is treated as empty, which ends in the PageCount check and a
                    // false result.
                    foreach (string path in imagePaths ?? new List<string>())
                    {
                        double pageWidth, pageHeight;
                        // A null result means the file is missing or could not be re-encoded, and
                        // that picture simply gets no page.
                        byte[] jpeg = ReadJpeg(path, quality, out pageWidth, out pageHeight);
                        if (jpeg == null)
                            continue;
                        XImage image = XImage.FromStream(new MemoryStream(jpeg));
                        images.Add(image);
                        PdfPage page = document.AddPage();
                        // The page takes the picture's physical size, so at its own resolution the
                        // picture fills the page exactly when drawn at the origin.
                        page.Width = XUnit.FromPoint(pageWidth);
                        page.Height = XUnit.FromPoint(pageHeight);
                        using (XGraphics graphics = XGraphics.FromPdfPage(page))
                        {
                            graphics.DrawImage(image, 0, 0, pageWidth, pageHeight);
                        }
                    }
                    // When no picture was usable, nothing is written and no folder is created.
                    if (document.PageCount == 0)
                        return false;
                    // GetDirectoryName returns an empty string for a bare file name, so the
                    // current folder is used and no folder is created.
                    string dir = Path.GetDirectoryName(pdfPath);
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    document.Save(pdfPath);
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
                // Runs on success, on the early false return and after an exception alike.
                foreach (XImage image in images)
                    image.Dispose();
            }
        }

        /// <summary>
        /// The picture as JPEG bytes of quality, with its page size in points; null when it cannot
        /// be read.
        /// </summary>
        private static byte[] ReadJpeg(string path, int quality, out double pageWidth, out double pageHeight)
        {
            // The out values must be set before any return, including the null ones.
            pageWidth = pageHeight = 0;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            try
            {
                using (Bitmap bitmap = ImageProcessHelper.LoadBitmap(path))
                {
                    // First throws when no JPEG encoder is registered; the catch below turns that
                    // into a null result.
                    ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    using (MemoryStream target = new MemoryStream())
                    {
                        // Quality is clamped to 1..100, so 0 becomes 1 and 150 becomes 100.
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, quality)));
                        bitmap.Save(target, jpeg, parameters);
                        // A resolution of 1 or less is treated as absent and replaced with 96 dpi.
                        double dpiX = bitmap.HorizontalResolution > 1 ? bitmap.HorizontalResolution : 96;
                        double dpiY = bitmap.VerticalResolution > 1 ? bitmap.VerticalResolution : 96;
                        // Pixels become points at 72 per inch: 2480 px at 300 dpi gives
                        // 2480*72/300 = 595.2 pt, and 1920 px with no resolution gives 1920*72/96
                        // = 1440 pt.
                        pageWidth = bitmap.Width * 72.0 / dpiX;
                        pageHeight = bitmap.Height * 72.0 / dpiY;
                        return target.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the caller goes on with the next picture.
                LogHelper.LogError("PDF page " + path + ": " + ex.Message);
                return null;
            }
        }

        #endregion PDF

        #region TIFF

        /// <summary>
        /// Writes the pictures into one multi-page TIFF (LZW) at tifPath. False when none could be
        /// written.
        /// </summary>
        public static bool TIFCreate(List<string> imagePaths, string tifPath)
        {
            // The bitmaps must stay open until the Flush below, because the encoder keeps writing
            // into the file opened by the first frame; the finally block disposes them all.
            List<Bitmap> pages = new List<Bitmap>();
            try
            {
                foreach (string path in imagePaths ?? new List<string>())
                {
                    if (string.IsNullOrEmpty(path) || !File.Exists(path))
                        continue;
                    // Unlike the PDF path, a file that exists but cannot be loaded throws here and
                    // fails the whole TIFF.
                    pages.Add(ImageProcessHelper.LoadBitmap(path));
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
                    // The first frame is saved with MultiFrame, which opens the file and keeps it
                    // open for more frames.
                    pages[0].Save(tifPath, tiff, parameters);
                    // Later frames are appended as pages through the first bitmap, in list order.
                    parameters.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                    for (int i = 1; i < pages.Count; i++)
                        pages[0].SaveAdd(pages[i], parameters);
                    // Flush closes the multi-frame file; without it the TIFF is left incomplete.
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
