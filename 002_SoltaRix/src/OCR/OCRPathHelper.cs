using SoltaRix.Helpers;

namespace SoltaRix.OCR
{
    /// <summary>
    /// Paths of the OCR window: its temp pictures and the folder it lists.
    /// </summary>
    public static class OCRPathHelper
    {
        /// <summary>
        /// A new path for a picture the OCR window makes (a rotated page), in the temp folder.
        /// </summary>
        public static string GetTempPath()
        {
            return PathHelper.GenerateTempFileName(".jpg");
        }

        /// <summary>
        /// Creates the listed folder when it does not exist.
        /// </summary>
        public static void CreateDictByNavigationPath(string folderPath)
        {
            PathHelper.CreateDictByNavigationPath(folderPath);
        }
    }
}
