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
    }
}
