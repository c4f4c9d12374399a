using LanleVel.Log;
using SoltaRix.Helpers;
using System;
using System.IO;

namespace SoltaRix.OCR
{
    /// <summary>
    /// Paths of the OCR window: its temp pictures and the folder it lists.
    /// </summary>
    public static class OCRPathHelper
    {
        private const string OCRFolderName = "OCRWindow";

        /// <summary>
        /// A new path for a picture the OCR window makes (a rotated page), in the OCR temp folder.
        /// </summary>
        public static string GetTempPath()
        {
            string dir = Path.Combine(PathHelper.GetTempFolderPath(), OCRFolderName);
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, Guid.NewGuid().ToString("N") + ".jpg");
        }

        /// <summary>
        /// Creates the listed folder when it does not exist.
        /// </summary>
        public static void CreateDictByNavigationPath(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
                return;
            try
            {
                Directory.CreateDirectory(folderPath);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
    }
}
