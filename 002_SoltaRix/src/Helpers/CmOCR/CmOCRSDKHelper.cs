// Stand-in for the maker's native OCR SDK (CmOCRSDK). Text recognition needs its engine, which is
// not part of this build: the working folder, preprocessing and file list calls do nothing, and a
// conversion reports that the engine is unavailable (-1) and writes nothing.
using LanleVel.Log;

namespace SoltaRix.Helpers.CmOCR
{
    /// <summary>
    /// The OCR SDK's calls: working folder, preprocessing, the files to recognise and the
    /// conversion.
    /// </summary>
    public static class CmOCRSDKHelper
    {
        /// <summary>
        /// Code of a conversion that could not run: the OCR engine is unavailable.
        /// </summary>
        private const int EngineUnavailable = -1;

        public static int CmOCRSDK_SetCurDirectory(string directory)
        {
            return 0;
        }

        public static int CmOCRSDK_SetPreprocessingParameters(bool isDeskew, bool isOrientation, bool isDespeckle, bool isBinarize, int resolution, bool isRemoveBorder)
        {
            return 0;
        }

        public static int CmOCRSDK_AddFileToRecognizeList(string path)
        {
            return 0;
        }

        /// <summary>
        /// Would recognise the listed pictures into dstPath; the engine is unavailable, so -1.
        /// </summary>
        public static int CmOCRSDK_ConvertToFile(string dstPath, string language)
        {
            LogHelper.LogInfo("CmOCRSDK_ConvertToFile " + dstPath + " (" + language + "): the OCR engine is unavailable");
            return EngineUnavailable;
        }
    }
}
