using LanleVel.Log;
using SoltaRix.Helpers.CmImage;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Operations on picture files.
    /// </summary>
    public static class BitmapHelper
    {
        /// <summary>
        /// Writes the part rect of the picture at srcPath to dstPath (format by its extension).
        /// The part is kept inside the picture.
        /// </summary>
        public static bool CutImage(string srcPath, string dstPath, Int32Rect rect)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(srcPath)))
                using (Bitmap bitmap = new Bitmap(stream))
                {
                    Rectangle area = Rectangle.Intersect(new Rectangle(rect.X, rect.Y, rect.Width, rect.Height), new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                    if (area.Width <= 0 || area.Height <= 0)
                        return false;
                    using (Bitmap part = bitmap.Clone(area, PixelFormat.Format24bppRgb))
                    {
                        string dir = Path.GetDirectoryName(dstPath);
                        if (!string.IsNullOrEmpty(dir))
                            Directory.CreateDirectory(dir);
                        CmImageHelper.SaveBitmap(part, dstPath, 95);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("CutImage " + srcPath + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws the picture at overPath, with its transparent parts, over the picture at
        /// underPath stretched to its size, and writes the result to overPath as PNG.
        /// </summary>
        public static bool DrawOver(string underPath, string overPath)
        {
            try
            {
                using (MemoryStream underStream = new MemoryStream(File.ReadAllBytes(underPath)))
                using (MemoryStream overStream = new MemoryStream(File.ReadAllBytes(overPath)))
                using (Bitmap under = new Bitmap(underStream))
                using (Bitmap over = new Bitmap(overStream))
                using (Bitmap result = new Bitmap(over.Width, over.Height, PixelFormat.Format24bppRgb))
                {
                    using (Graphics graphics = Graphics.FromImage(result))
                    {
                        graphics.DrawImage(under, 0, 0, over.Width, over.Height);
                        graphics.DrawImage(over, 0, 0, over.Width, over.Height);
                    }
                    result.Save(overPath, ImageFormat.Png);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("DrawOver " + underPath + ": " + ex.Message);
                return false;
            }
        }
    }
}
