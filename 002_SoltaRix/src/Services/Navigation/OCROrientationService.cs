using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmOCR;
using LanleVel.Log;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Finds the upright position of a page by recognising its text at the four right angles.
    /// </summary>
    public class OCROrientationService : IOCROrientationService
    {
        /// <summary>
        /// With isOrientationInExport set, the page is recognised again when it is exported, so the
        /// OCR export is told to turn it and the image is copied unchanged. Otherwise the
        /// image is recognised at 0, 90, 180 and 270 degrees and written to dstPath at the angle
        /// that gave the most letters and digits.
        /// </summary>
        public void DetectOrientation(string srcPath, string dstPath, string language, bool isOrientationInExport)
        {
            try
            {
                if (isOrientationInExport)
                {
                    CmOCRProcessHelper.OpenOrientationInExport(true);
                    CopyIfOther(srcPath, dstPath);
                    return;
                }

                string tmpPath = PathHelper.GenerateTempFileName(Path.GetExtension(srcPath));
                string txtPath = Path.ChangeExtension(tmpPath, ".txt");
                File.Copy(srcPath, tmpPath, true);
                int bestMode = 0;
                int bestScore = -1;
                try
                {
                    // Rotate mode of camRotateImage: 0 none, 1 90, 2 180, 3 270 degrees.
                    for (int mode = 0; mode < 4; mode++)
                    {
                        if (mode > 0)
                            CamSDKHelper.RotateImage(tmpPath, 1);
                        int score = CountText(tmpPath, txtPath, language);
                        if (score > bestScore)
                        {
                            bestScore = score;
                            bestMode = mode;
                        }
                    }
                }
                finally
                {
                    if (File.Exists(tmpPath)) File.Delete(tmpPath);
                    if (File.Exists(txtPath)) File.Delete(txtPath);
                }

                CopyIfOther(srcPath, dstPath);
                if (bestMode > 0)
                    CamSDKHelper.RotateImage(dstPath, bestMode);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Letters and digits recognised on the image; 0 when recognition fails.
        /// </summary>
        private static int CountText(string imagePath, string txtPath, string language)
        {
            if (!CmOCRProcessHelper.ProcessOCR(new List<string> { imagePath }, txtPath, language) || !File.Exists(txtPath))
                return 0;
            return File.ReadAllText(txtPath).Count(char.IsLetterOrDigit);
        }

        private static void CopyIfOther(string srcPath, string dstPath)
        {
            if (!string.Equals(Path.GetFullPath(srcPath), Path.GetFullPath(dstPath), StringComparison.OrdinalIgnoreCase))
                File.Copy(srcPath, dstPath, true);
        }
    }
}
