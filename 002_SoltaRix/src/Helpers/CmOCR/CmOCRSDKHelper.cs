// Stand-in for the maker's native OCR SDK (CmOCRSDK). Text recognition needs its engine, which is
// not part of this build: files can be queued, but a conversion reports that the engine is
// unavailable (-1) and writes nothing.
using LanleVel.Log;
using System.Collections.Generic;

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

        private static readonly List<string> recognizeList = new List<string>();

        private static string curDirectory;

        private static bool isOrientation;

        /// <summary>
        /// Sets the folder the SDK works in (its data and temp files).
        /// </summary>
        public static int CmOCRSDK_SetCurDirectory(string directory)
        {
            curDirectory = directory;
            return 0;
        }

        /// <summary>
        /// Sets the preprocessing of the next conversion; isOrientation turns pages upright first.
        /// </summary>
        public static int CmOCRSDK_SetPreprocessingParameters(bool isDeskew, bool isOrientation, bool isDespeckle, bool isBinarize, int resolution, bool isRemoveBorder)
        {
            CmOCRSDKHelper.isOrientation = isOrientation;
            return 0;
        }

        /// <summary>
        /// Queues a picture for the next conversion.
        /// </summary>
        public static int CmOCRSDK_AddFileToRecognizeList(string path)
        {
            lock (recognizeList)
            {
                recognizeList.Add(path);
            }
            return 0;
        }

        /// <summary>
        /// Would recognise the queued pictures into dstPath; the engine is unavailable, so the
        /// queue is emptied and -1 returned.
        /// </summary>
        public static int CmOCRSDK_ConvertToFile(string dstPath, string language)
        {
            int count;
            lock (recognizeList)
            {
                count = recognizeList.Count;
                recognizeList.Clear();
            }
            LogHelper.LogInfo(string.Format("CmOCRSDK_ConvertToFile: the OCR engine is unavailable ({0} file(s), {1}, folder {2}, orientation {3})", count, language, curDirectory, isOrientation));
            return EngineUnavailable;
        }
    }
}
