// Image processing of the captures, on CmImageHelper's handles and on picture files. Cropping (by
// the crop rectangles or the four crop corners), turning, splitting a book spread, merging,
// resizing, converting, the colour modes and the watermark are done in managed code. Page
// flattening (curve fitting), edge restoring, punch-hole removal and picture classification need
// the image SDK's engine: they are not available here, the image is kept as it is and the log
// says so.
using LanleVel.Log;
using SoltaRix.Enums;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.JsonModel;
using SoltaRix.Models.Services;
using SoltaRix.OCR.ViewModels.SubViewModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using WpfPoint = System.Windows.Point;

namespace SoltaRix.Helpers.ImageManager
{
    /// <summary>
    /// Processing of captured images and of picture files.
    /// </summary>
    public static class ImageProcessHelper
    {
        #region Handles

        /// <summary>
        /// Loads a picture file into a new image handle; IntPtr.Zero when it cannot be read.
        /// </summary>
        public static IntPtr LoadImage(string path)
        {
            return CmImageHelper.mcvLoadImage(path);
        }

        /// <summary>
        /// Frees an image handle.
        /// </summary>
        public static void ReleaseImage(IntPtr image)
        {
            CmImageHelper.mcvReleaseImage(image);
        }

        /// <summary>
        /// Writes an image handle to path, in the format of its extension, at xDpi x yDpi and
        /// JPEG quality (1-100).
        /// </summary>
        public static bool SaveImage(string path, IntPtr image, int xDpi, int yDpi, int quality = 100)
        {
            return CmImageHelper.mcvSaveImage(path, image, xDpi, yDpi, quality, false);
        }

        #endregion Handles

        #region Picture files

        /// <summary>
        /// Writes the picture at oldPath again in the format of newPath's extension, keeping its
        /// resolution; quality is used for JPEG.
        /// </summary>
        public static bool ConvertImage(string oldPath, string newPath, int quality)
        {
            try
            {
                using (Bitmap bitmap = LoadBitmap(oldPath))
                {
                    CreateFolder(newPath);
                    CmImageHelper.SaveBitmap(bitmap, newPath, quality);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("ConvertImage " + oldPath + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the picture at srcPath turned clockwise by angle degrees (a multiple of 90) to
        /// dstPath.
        /// </summary>
        public static bool ToolBar_Rotate(string srcPath, string dstPath, int angle)
        {
            try
            {
                using (Bitmap bitmap = LoadBitmap(srcPath))
                using (Bitmap turned = Rotate(bitmap, angle))
                {
                    CreateFolder(dstPath);
                    CmImageHelper.SaveBitmap(turned, dstPath, 95);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("ToolBar_Rotate " + srcPath + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the part of the picture at srcPath that area gives (in parts of its width and
        /// height) to dstPath; false when that part is empty or the picture cannot be read.
        /// </summary>
        public static bool ToolBar_Cut(string srcPath, string dstPath, System.Windows.Rect area)
        {
            try
            {
                using (Bitmap bitmap = LoadBitmap(srcPath))
                {
                    Rectangle part = Rectangle.Intersect(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                        Rectangle.Round(new RectangleF((float)(area.X * bitmap.Width), (float)(area.Y * bitmap.Height), (float)(area.Width * bitmap.Width), (float)(area.Height * bitmap.Height))));
                    if (part.Width < 1 || part.Height < 1)
                        return false;
                    using (Bitmap cut = bitmap.Clone(part, bitmap.PixelFormat))
                    {
                        CopyResolution(bitmap, cut);
                        CreateFolder(dstPath);
                        CmImageHelper.SaveBitmap(cut, dstPath, 95);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("ToolBar_Cut " + srcPath + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// srcPathList itself while the watermark is off, else copies of its pictures in the temp
        /// folder with the watermark stamped on them, keeping their resolution (a picture that
        /// cannot be read is kept as it is).
        /// </summary>
        public static List<string> ToolBar_WaterMark(List<string> srcPathList, OCRWatermarkParameterModel watermark)
        {
            if (watermark == null || !watermark.IsEnable)
                return srcPathList;
            List<string> stamped = new List<string>();
            foreach (string path in srcPathList)
            {
                IntPtr image = IntPtr.Zero;
                IntPtr marked = IntPtr.Zero;
                try
                {
                    string copy = PathHelper.GenerateTempFileName(Path.GetExtension(path));
                    using (Bitmap bitmap = LoadBitmap(path))
                    {
                        image = CmImageHelper.CreateImage(bitmap);
                        marked = WaterMark(image, watermark);
                        using (Bitmap result = CmImageHelper.ToBitmap(marked))
                        {
                            CopyResolution(bitmap, result);
                            CmImageHelper.SaveBitmap(result, copy, 95);
                        }
                    }
                    stamped.Add(copy);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("ToolBar_WaterMark " + path + ": " + ex.Message);
                    stamped.Add(path);
                }
                finally
                {
                    CmImageHelper.mcvReleaseImage(image);
                    CmImageHelper.mcvReleaseImage(marked);
                }
            }
            return stamped;
        }

        /// <summary>
        /// Writes a copy of the picture that fits in width x height beside it ("a.jpg" gives
        /// "a_320x240.jpg") and returns its path; an empty string when it cannot be made.
        /// </summary>
        public static string ResizeImage(string path, int width, int height)
        {
            try
            {
                string target = Path.Combine(Path.GetDirectoryName(path) ?? string.Empty,
                    string.Format(CultureInfo.InvariantCulture, "{0}_{1}x{2}.jpg", Path.GetFileNameWithoutExtension(path), width, height));
                using (Bitmap bitmap = LoadBitmap(path))
                {
                    double scale = Math.Min(1.0, Math.Min(width / (double)bitmap.Width, height / (double)bitmap.Height));
                    int w = Math.Max(1, (int)Math.Round(bitmap.Width * scale));
                    int h = Math.Max(1, (int)Math.Round(bitmap.Height * scale));
                    using (Bitmap small = CmImageHelper.Scale(bitmap, w, h, InterpolationMode.HighQualityBicubic))
                    {
                        CmImageHelper.SaveBitmap(small, target, 85);
                    }
                }
                return target;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("ResizeImage " + path + ": " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Puts two pictures side by side into dstPath on white. DoubleHorizontal centres each
        /// one at its own size; BookAdjust scales the second to the height of the first, as the
        /// two pages of a spread. A missing second picture gives the first alone.
        /// </summary>
        public static bool ToolBar_Merge(string firstPath, string secondPath, string dstPath, MergeModeEnum mode)
        {
            try
            {
                using (Bitmap first = LoadBitmap(firstPath))
                {
                    Bitmap second = !string.IsNullOrEmpty(secondPath) && File.Exists(secondPath) ? LoadBitmap(secondPath) : null;
                    try
                    {
                        int secondWidth = 0;
                        int secondHeight = 0;
                        if (second != null)
                        {
                            if (mode == MergeModeEnum.BookAdjust && second.Height != first.Height)
                            {
                                secondHeight = first.Height;
                                secondWidth = Math.Max(1, (int)Math.Round(second.Width * first.Height / (double)second.Height));
                            }
                            else
                            {
                                secondWidth = second.Width;
                                secondHeight = second.Height;
                            }
                        }
                        int width = first.Width + secondWidth;
                        int height = Math.Max(first.Height, secondHeight);
                        using (Bitmap merged = new Bitmap(width, height, PixelFormat.Format24bppRgb))
                        {
                            CopyResolution(first, merged);
                            using (Graphics graphics = Graphics.FromImage(merged))
                            {
                                graphics.Clear(Color.White);
                                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                graphics.DrawImage(first, new Rectangle(0, (height - first.Height) / 2, first.Width, first.Height), 0, 0, first.Width, first.Height, GraphicsUnit.Pixel);
                                if (second != null)
                                    graphics.DrawImage(second, new Rectangle(first.Width, (height - secondHeight) / 2, secondWidth, secondHeight), 0, 0, second.Width, second.Height, GraphicsUnit.Pixel);
                            }
                            CreateFolder(dstPath);
                            CmImageHelper.SaveBitmap(merged, dstPath, 90);
                        }
                    }
                    finally
                    {
                        second?.Dispose();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("ToolBar_Merge " + firstPath + ": " + ex.Message);
                return false;
            }
        }

        #endregion Picture files

        #region Capture

        /// <summary>
        /// Turns the capture (Src) as the preview is turned (VideoAngle, clockwise), and its crop
        /// rectangles and corners with it.
        /// </summary>
        public static void Capture_Rotate4Prview(ServiceModel serviceModel)
        {
            int angle = ((serviceModel.VideoAngle % 360) + 360) % 360;
            if (serviceModel.Src == IntPtr.Zero || angle == 0)
                return;
            MImage size = CmImageHelper.GetInfo(serviceModel.Src);
            IntPtr turned;
            using (Bitmap bitmap = CmImageHelper.ToBitmap(serviceModel.Src))
            using (Bitmap rotated = Rotate(bitmap, angle))
            {
                turned = CmImageHelper.CreateImage(rotated);
            }
            CmImageHelper.mcvReleaseImage(serviceModel.Src);
            serviceModel.Src = turned;

            ServiceCroppingModel cropping = serviceModel.CroppingModel;
            if (cropping == null)
                return;
            for (int i = 0; i < cropping.ListRect.Count; i++)
            {
                MRectR rect = cropping.ListRect[i];
                PointF center = RotatePoint(new PointF(rect.m_fCenterX, rect.m_fCenterY), angle, size);
                rect.m_fCenterX = center.X;
                rect.m_fCenterY = center.Y;
                // The same area, cut upright on the turned picture so the page comes out turned
                // as the preview is: a quarter turn swaps its sides and keeps its slant.
                if (angle == 90 || angle == 270)
                {
                    float width = rect.m_fWidth;
                    rect.m_fWidth = rect.m_fHeight;
                    rect.m_fHeight = width;
                }
                cropping.ListRect[i] = rect;
            }
            if (HasCorners(cropping))
            {
                PointF[] corners = RotateCorners(GetCorners(cropping), angle, size);
                SetCorners(cropping, corners);
            }
        }

        /// <summary>
        /// Cuts the pages of a capture out of src and adds them to serviceModel.DstList: one a
        /// crop rectangle (turned upright), the four crop corners for SelfDefined (or a manual
        /// crop), the whole picture for None or when nothing marks a page. Each result holds the
        /// page's top and bottom edge in src. With a display path the source is written there,
        /// to show while the page is edited.
        /// </summary>
        public static List<ImageInfoModel> Cropping(ServiceModel serviceModel, ServiceCroppingModel croppingModel, IntPtr src, bool isManualCropping, bool isPunchHoleRemoval, string displayPath)
        {
            List<ImageInfoModel> result = new List<ImageInfoModel>();
            if (src == IntPtr.Zero)
                return result;
            if (isPunchHoleRemoval)
                LogHelper.LogInfo("Punch-hole removal needs the image SDK and is not available");
            if (!string.IsNullOrEmpty(displayPath))
                SaveImage(displayPath, src, -1, -1, 75);
            foreach (var page in Cut(croppingModel, src, isManualCropping, croppingModel?.Cropping ?? CroppingEnum.None))
            {
                ImageInfoModel info = new ImageInfoModel { Image = page.Item1 };
                info.TopPointList.Add(ToPoint(page.Item2[0]));
                info.TopPointList.Add(ToPoint(page.Item2[1]));
                info.BottomPointList.Add(ToPoint(page.Item2[3]));
                info.BottomPointList.Add(ToPoint(page.Item2[2]));
                result.Add(info);
                serviceModel.DstList.Add(page.Item1);
            }
            return result;
        }

        /// <summary>
        /// Cuts the pages out of src as cropping says (see the other overload), for a picture that
        /// is no capture of its own (the visitor's face camera). The caller frees the images.
        /// </summary>
        public static List<ImageIntPtrInfoModel> Cropping(ServiceCroppingModel croppingModel, IntPtr src, bool isManualCropping, bool isPunchHoleRemoval, string displayPath, CroppingEnum cropping)
        {
            List<ImageIntPtrInfoModel> result = new List<ImageIntPtrInfoModel>();
            if (src == IntPtr.Zero)
                return result;
            if (!string.IsNullOrEmpty(displayPath))
                SaveImage(displayPath, src, -1, -1, 75);
            foreach (var page in Cut(croppingModel, src, isManualCropping, cropping))
                result.Add(new ImageIntPtrInfoModel { Image = page.Item1 });
            return result;
        }

        /// <summary>
        /// Applies the colour mode the capture asks for (OutputInfo.ImageSetting) to
        /// DstList[index]. Edge restoring needs the image SDK and is left out.
        /// </summary>
        public static void Capture_DocImageProcess(ServiceModel serviceModel, int index)
        {
            if (index < 0 || index >= serviceModel.DstList.Count || serviceModel.DstList[index] == IntPtr.Zero)
                return;
            if (serviceModel.IsEdgeRestore)
                LogHelper.LogInfo("Edge restoring needs the image SDK and is not available");
            ApplyImageSetting(serviceModel.DstList[index], serviceModel.OutputInfo.ImageSetting.ToString());
        }

        /// <summary>
        /// Enhances a document page of the kind the picture classification found: this needs the
        /// image SDK, so the image is returned as it is.
        /// </summary>
        public static IntPtr Capture_DocImageProcess(IntPtr image, bool isEdgeRestore, ScanEnum scanMode, int pictureClassType)
        {
            return image;
        }

        /// <summary>
        /// Stamps the watermark on DstList[index] when the capture's watermark is on. True when it
        /// was stamped.
        /// </summary>
        public static bool Capture_WaterMark(ServiceModel serviceModel, int index)
        {
            if (serviceModel.WatermarkParameter == null || !serviceModel.WatermarkParameter.IsEnable)
                return false;
            if (index < 0 || index >= serviceModel.DstList.Count || serviceModel.DstList[index] == IntPtr.Zero)
                return false;
            IntPtr marked = WaterMark(serviceModel.DstList[index], serviceModel.WatermarkParameter);
            if (marked == IntPtr.Zero)
                return false;
            CmImageHelper.mcvReleaseImage(serviceModel.DstList[index]);
            serviceModel.DstList[index] = marked;
            return true;
        }

        /// <summary>
        /// A new image: image with the capture date and time stamped in its lower right corner.
        /// The caller frees both.
        /// </summary>
        public static IntPtr WaterMark(IntPtr image, OCRWatermarkParameterModel watermarkParameter)
        {
            if (image == IntPtr.Zero)
                return IntPtr.Zero;
            using (Bitmap bitmap = CmImageHelper.ToBitmap(image))
            {
                string text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                float fontSize = Math.Max(12f, bitmap.Height / 40f);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (Font font = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold, GraphicsUnit.Pixel))
                using (Brush brush = new SolidBrush(Color.FromArgb(160, Color.Red)))
                {
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    SizeF textSize = graphics.MeasureString(text, font);
                    float margin = fontSize;
                    graphics.DrawString(text, font, brush, bitmap.Width - textSize.Width - margin, bitmap.Height - textSize.Height - margin);
                }
                return CmImageHelper.CreateImage(bitmap);
            }
        }

        /// <summary>
        /// Processes a book spread: cuts the book out of Src (crop rectangle or corners), splits it
        /// in the middle, writes the halves to BookPagePathList and their display pictures to
        /// DisplayPathList, then gives each half its colour mode in DstList[0] (left) and
        /// DstList[1] (right). progress is told each stage. Page flattening needs the image SDK:
        /// the halves are cut straight. type stays 0, as no picture classification is available.
        /// Returns the top and bottom edge of each half.
        /// </summary>
        public static List<BookImageInfoModel> Capture_BookImageProcess(ServiceModel serviceModel, Action<BookProcessEnum> progress, Action showImageType, ref int type)
        {
            List<BookImageInfoModel> result = new List<BookImageInfoModel>();
            type = 0;
            if (serviceModel.Src == IntPtr.Zero)
                return result;
            var pages = Cut(serviceModel.CroppingModel, serviceModel.Src, serviceModel.IsManualCropping, serviceModel.CroppingModel?.Cropping ?? CroppingEnum.None);
            IntPtr spread = pages.Count > 0 ? pages[0].Item1 : CmImageHelper.mcvClone(serviceModel.Src);
            foreach (var extra in pages.Skip(1))
                CmImageHelper.mcvReleaseImage(extra.Item1);
            try
            {
                IntPtr[] halves = new IntPtr[2];
                using (Bitmap bitmap = CmImageHelper.ToBitmap(spread))
                {
                    int leftWidth = Math.Max(1, bitmap.Width / 2);
                    Rectangle[] areas =
                    {
                        new Rectangle(0, 0, leftWidth, bitmap.Height),
                        new Rectangle(leftWidth, 0, Math.Max(1, bitmap.Width - leftWidth), bitmap.Height)
                    };
                    for (int i = 0; i < 2; i++)
                    {
                        using (Bitmap half = bitmap.Clone(areas[i], PixelFormat.Format24bppRgb))
                        {
                            halves[i] = CmImageHelper.CreateImage(half);
                        }
                        if (serviceModel.BookPagePathList.Count > i)
                            SaveImage(serviceModel.BookPagePathList[i], halves[i], serviceModel.xDPI, serviceModel.yDPI, 95);
                        if (serviceModel.DisplayPathList.Count > i)
                            SaveImage(serviceModel.DisplayPathList[i], halves[i], -1, -1, 75);
                        BookImageInfoModel info = new BookImageInfoModel();
                        info.TopPointList.Add(new WpfPoint(0, 0));
                        info.TopPointList.Add(new WpfPoint(areas[i].Width, 0));
                        info.BottomPointList.Add(new WpfPoint(0, areas[i].Height));
                        info.BottomPointList.Add(new WpfPoint(areas[i].Width, areas[i].Height));
                        result.Add(info);
                    }
                }
                progress?.Invoke(BookProcessEnum.CroppingComplete);

                BookProcessEnum[] stages = { BookProcessEnum.LeftProcessComplete, BookProcessEnum.RightProcessComplete };
                for (int i = 0; i < 2; i++)
                {
                    ApplyImageSetting(halves[i], serviceModel.OutputInfo.ImageSetting.ToString());
                    if (serviceModel.DstList.Count > i)
                    {
                        CmImageHelper.mcvReleaseImage(serviceModel.DstList[i]);
                        serviceModel.DstList[i] = halves[i];
                    }
                    else
                    {
                        serviceModel.DstList.Add(halves[i]);
                    }
                    progress?.Invoke(stages[i]);
                }
            }
            finally
            {
                CmImageHelper.mcvReleaseImage(spread);
            }
            return result;
        }

        #endregion Capture

        #region Private

        /// <summary>
        /// The pages of src, each a new image with its corners in src (top left, top right,
        /// bottom right, bottom left).
        /// </summary>
        private static List<Tuple<IntPtr, PointF[]>> Cut(ServiceCroppingModel croppingModel, IntPtr src, bool isManualCropping, CroppingEnum cropping)
        {
            List<Tuple<IntPtr, PointF[]>> pages = new List<Tuple<IntPtr, PointF[]>>();
            MImage size = CmImageHelper.GetInfo(src);
            List<MRectR> rects = new List<MRectR>();
            if (cropping != CroppingEnum.None && croppingModel != null)
            {
                bool useCorners = HasCorners(croppingModel) && (cropping == CroppingEnum.SelfDefined || isManualCropping || croppingModel.ListRect.Count == 0);
                if (useCorners)
                    rects.Add(RectFromCorners(GetCorners(croppingModel)));
                else
                    rects.AddRange(croppingModel.ListRect.Where(r => r.m_fWidth >= 1 && r.m_fHeight >= 1));
            }
            if (rects.Count == 0)
            {
                pages.Add(Tuple.Create(CmImageHelper.mcvClone(src), new[]
                {
                    new PointF(0, 0), new PointF(size.Width, 0), new PointF(size.Width, size.Height), new PointF(0, size.Height)
                }));
                return pages;
            }
            using (Bitmap bitmap = CmImageHelper.ToBitmap(src))
            {
                foreach (MRectR rect in rects)
                {
                    using (Bitmap page = CutRotatedRect(bitmap, rect))
                    {
                        pages.Add(Tuple.Create(CmImageHelper.CreateImage(page), CmImageHelper.GetCorners(rect)));
                    }
                }
            }
            return pages;
        }

        /// <summary>
        /// The part of source inside a turned rectangle, turned upright; white outside source.
        /// </summary>
        private static Bitmap CutRotatedRect(Bitmap source, MRectR rect)
        {
            int width = Math.Max(1, (int)Math.Round(rect.m_fWidth));
            int height = Math.Max(1, (int)Math.Round(rect.m_fHeight));
            Bitmap page = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            CopyResolution(source, page);
            using (Graphics graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.TranslateTransform(width / 2f, height / 2f);
                graphics.RotateTransform(-rect.m_fAngle);
                graphics.TranslateTransform(-rect.m_fCenterX, -rect.m_fCenterY);
                graphics.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel);
            }
            return page;
        }

        /// <summary>
        /// The turned rectangle that fits four corners (top left, top right, bottom right,
        /// bottom left): their centre, the mean lengths of opposite sides, the slope of the top.
        /// </summary>
        internal static MRectR RectFromCorners(PointF[] corners)
        {
            Func<PointF, PointF, double> distance = (a, b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
            return new MRectR
            {
                m_fCenterX = corners.Average(p => p.X),
                m_fCenterY = corners.Average(p => p.Y),
                m_fWidth = (float)((distance(corners[0], corners[1]) + distance(corners[3], corners[2])) / 2),
                m_fHeight = (float)((distance(corners[0], corners[3]) + distance(corners[1], corners[2])) / 2),
                m_fAngle = (float)(Math.Atan2(corners[1].Y - corners[0].Y, corners[1].X - corners[0].X) * 180 / Math.PI)
            };
        }

        internal static bool HasCorners(ServiceCroppingModel cropping)
        {
            return GetCorners(cropping).Any(p => p.X != 0 || p.Y != 0)
                   && cropping.CroppingRightBottomPointX != cropping.CroppingLeftTopPointX
                   && cropping.CroppingRightBottomPointY != cropping.CroppingLeftTopPointY;
        }

        internal static PointF[] GetCorners(ServiceCroppingModel cropping)
        {
            return new[]
            {
                new PointF((float)cropping.CroppingLeftTopPointX, (float)cropping.CroppingLeftTopPointY),
                new PointF((float)cropping.CroppingRightTopPointX, (float)cropping.CroppingRightTopPointY),
                new PointF((float)cropping.CroppingRightBottomPointX, (float)cropping.CroppingRightBottomPointY),
                new PointF((float)cropping.CroppingLeftBottomPointX, (float)cropping.CroppingLeftBottomPointY)
            };
        }

        private static void SetCorners(ServiceCroppingModel cropping, PointF[] corners)
        {
            cropping.CroppingLeftTopPointX = corners[0].X;
            cropping.CroppingLeftTopPointY = corners[0].Y;
            cropping.CroppingRightTopPointX = corners[1].X;
            cropping.CroppingRightTopPointY = corners[1].Y;
            cropping.CroppingRightBottomPointX = corners[2].X;
            cropping.CroppingRightBottomPointY = corners[2].Y;
            cropping.CroppingLeftBottomPointX = corners[3].X;
            cropping.CroppingLeftBottomPointY = corners[3].Y;
        }

        /// <summary>
        /// Turns corners with the picture; they keep their order from the new top left.
        /// </summary>
        private static PointF[] RotateCorners(PointF[] corners, int angle, MImage size)
        {
            PointF[] turned = corners.Select(p => RotatePoint(p, angle, size)).ToArray();
            int shift = angle / 90;
            return Enumerable.Range(0, 4).Select(i => turned[(i - shift + 4) % 4]).ToArray();
        }

        /// <summary>
        /// Where a point of a width x height picture lands when the picture is turned clockwise
        /// by 90, 180 or 270 degrees.
        /// </summary>
        private static PointF RotatePoint(PointF point, int angle, MImage size)
        {
            switch (angle)
            {
                case 90:
                    return new PointF(size.Height - point.Y, point.X);
                case 180:
                    return new PointF(size.Width - point.X, size.Height - point.Y);
                case 270:
                    return new PointF(point.Y, size.Width - point.X);
                default:
                    return point;
            }
        }

        private static WpfPoint ToPoint(PointF point)
        {
            return new WpfPoint(point.X, point.Y);
        }

        /// <summary>
        /// A new 24-bit bitmap: source turned clockwise by a multiple of 90 degrees, the only
        /// turns the program makes.
        /// </summary>
        private static Bitmap Rotate(Bitmap source, int angle)
        {
            Bitmap result = source.Clone(new Rectangle(0, 0, source.Width, source.Height), PixelFormat.Format24bppRgb);
            switch (((angle % 360) + 360) % 360)
            {
                case 90:
                    result.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    break;
                case 180:
                    result.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    break;
                case 270:
                    result.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Changes the pixels of an image to a colour mode of ImageSettingEnum, by the member's
        /// name: BlackAndWhiteDocument makes black text on white (Otsu threshold); FullColor leaves
        /// the image as it is.
        /// </summary>
        private static void ApplyImageSetting(IntPtr image, string mode)
        {
            if (image == IntPtr.Zero || mode != "BlackAndWhiteDocument")
                return;
            MImage info = CmImageHelper.GetInfo(image);
            byte[] pixels = new byte[info.Step * info.Height];
            Marshal.Copy(info.Data, pixels, 0, pixels.Length);
            Threshold(pixels, info);
            Marshal.Copy(pixels, 0, info.Data, pixels.Length);
        }

        private static byte Luminance(byte[] pixels, int i)
        {
            return (byte)((pixels[i] * 29 + pixels[i + 1] * 150 + pixels[i + 2] * 77) >> 8);
        }

        /// <summary>
        /// How many pixels have each grey value.
        /// </summary>
        private static int[] Histogram(byte[] pixels, MImage info)
        {
            int[] histogram = new int[256];
            for (int y = 0; y < info.Height; y++)
                for (int x = 0; x < info.Width; x++)
                    histogram[Luminance(pixels, y * info.Step + x * 3)]++;
            return histogram;
        }

        private static void Threshold(byte[] pixels, MImage info)
        {
            int[] histogram = Histogram(pixels, info);
            // Otsu: the level that best separates the two groups of grey values.
            int total = info.Width * info.Height;
            double sum = 0;
            for (int v = 0; v < 256; v++)
                sum += v * (double)histogram[v];
            double sumBackground = 0, bestVariance = 0;
            int weightBackground = 0, level = 127;
            for (int v = 0; v < 256; v++)
            {
                weightBackground += histogram[v];
                if (weightBackground == 0)
                    continue;
                int weightForeground = total - weightBackground;
                if (weightForeground == 0)
                    break;
                sumBackground += v * (double)histogram[v];
                double meanBackground = sumBackground / weightBackground;
                double meanForeground = (sum - sumBackground) / weightForeground;
                double variance = (double)weightBackground * weightForeground * (meanBackground - meanForeground) * (meanBackground - meanForeground);
                if (variance > bestVariance)
                {
                    bestVariance = variance;
                    level = v;
                }
            }
            for (int y = 0; y < info.Height; y++)
                for (int x = 0; x < info.Width; x++)
                {
                    int i = y * info.Step + x * 3;
                    byte value = Luminance(pixels, i) > level ? (byte)255 : (byte)0;
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = value;
                }
        }

        /// <summary>
        /// A picture file as a new 24-bit bitmap with the file's resolution, transparent parts
        /// white. The file is not kept open.
        /// </summary>
        internal static Bitmap LoadBitmap(string path)
        {
            using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(path)))
            using (Bitmap bitmap = new Bitmap(stream))
            {
                Bitmap copy = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
                CopyResolution(bitmap, copy);
                using (Graphics graphics = Graphics.FromImage(copy))
                {
                    graphics.Clear(Color.White);
                    graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);
                }
                return copy;
            }
        }

        /// <summary>
        /// Gives target the resolution of source, when source has one.
        /// </summary>
        private static void CopyResolution(Bitmap source, Bitmap target)
        {
            if (source.HorizontalResolution > 0 && source.VerticalResolution > 0)
                target.SetResolution(source.HorizontalResolution, source.VerticalResolution);
        }

        private static void CreateFolder(string path)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
        }

        #endregion Private
    }
}
