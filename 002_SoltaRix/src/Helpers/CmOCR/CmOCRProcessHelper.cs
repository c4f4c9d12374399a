// Stand-in for the maker's OCR processing library (CmOCR). Text recognition, searchable PDF,
// Word, text and speech output need its engine, which is not part of this build: every
// recognition reports that it is unavailable (false) and writes nothing. The list of recognition
// languages is the one the program offers.
using LanleVel.Log;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using System.Collections.Generic;

namespace SoltaRix.Helpers.CmOCR
{
    /// <summary>
    /// Text recognition of captured pages.
    /// </summary>
    public static class CmOCRProcessHelper
    {
        #region Fields

        private static ProgressCallBack progressCallBack;

        private static OldProgressCallBack oldProgressCallBack;

        private static bool isOrientationInExport;

        private static readonly Dictionary<int, int> pdfParameters = new Dictionary<int, int>();

        /// <summary>
        /// The recognition languages: key and name.
        /// </summary>
        private static readonly string[,] languages =
        {
            { "en", "English" },
            { "fr", "French" },
            { "de", "German" },
            { "es", "Spanish" },
            { "it", "Italian" },
            { "pt", "Portuguese" },
            { "nl", "Dutch" },
            { "ru", "Russian" },
            { "zh-cn", "Chinese Simplified" },
            { "zh-tw", "Chinese Traditional" },
            { "ja", "Japanese" },
            { "ko", "Korean" }
        };

        #endregion Fields

        /// <summary>
        /// Starts the recognition library; it tells the log that its engine is unavailable.
        /// </summary>
        public static void Init()
        {
            LogHelper.LogInfo("CmOCRProcessHelper: the OCR engine is not part of this build; recognition is unavailable");
        }

        /// <summary>
        /// The languages pages can be recognised in.
        /// </summary>
        public static void GetLanguage(out List<IRISRecoginizeLanguageModel> languageList)
        {
            languageList = new List<IRISRecoginizeLanguageModel>();
            for (int i = 0; i < languages.GetLength(0); i++)
                languageList.Add(new IRISRecoginizeLanguageModel { Key = languages[i, 0], Name = languages[i, 1] });
        }

        /// <summary>
        /// Whether pages are turned upright before an export recognises them.
        /// </summary>
        public static void OpenOrientationInExport(bool isOpen)
        {
            isOrientationInExport = isOpen;
        }

        /// <summary>
        /// Sets a parameter of the PDF the next recognition writes (1 image resolution, 2 text
        /// only, 4 high-quality compression level).
        /// </summary>
        public static void SetPdfParameter(int type, int value)
        {
            lock (pdfParameters)
            {
                pdfParameters[type] = value;
            }
        }

        /// <summary>
        /// The function told the progress of a recognition.
        /// </summary>
        public static void GetProcessProgress(ProgressCallBack callBack)
        {
            progressCallBack = callBack;
        }

        /// <summary>
        /// The function told the progress of a recognition, in the older form.
        /// </summary>
        public static void GetOldProcessProgress(OldProgressCallBack callBack)
        {
            oldProgressCallBack = callBack;
        }

        /// <summary>
        /// Would recognise the pictures into dstPath (its extension gives the format); the
        /// engine is unavailable, so false.
        /// </summary>
        public static bool ProcessOCR(List<string> srcList, string dstPath, string language)
        {
            LogHelper.LogInfo(string.Format("ProcessOCR {0} page(s) to {1} ({2}, orientation {3}): the OCR engine is unavailable",
                srcList?.Count ?? 0, dstPath, language, isOrientationInExport));
            return false;
        }

        /// <summary>
        /// Would read the pictures aloud; the engine is unavailable, so false.
        /// </summary>
        public static bool ProcessTTSOCR(List<string> srcList, string language)
        {
            LogHelper.LogInfo(string.Format("ProcessTTSOCR {0} page(s) ({1}): the OCR engine is unavailable", srcList?.Count ?? 0, language));
            return false;
        }

        /// <summary>
        /// Stops a running recognition; none runs, as the engine is unavailable.
        /// </summary>
        public static void StopProcess()
        {
            LogHelper.LogInfo("StopProcess: no recognition is running");
        }
    }
}
