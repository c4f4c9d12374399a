// Stand-in for the maker's OCR processing library (CmOCR). Text recognition, searchable PDF,
// Word, text and speech output need its engine, which is not part of this build: every
// recognition reports that it is unavailable (false) and writes nothing, and its settings and
// progress calls do nothing. The list of recognition languages is the one the program offers.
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

        #region Engine settings

        // The engine's settings and progress callbacks: with no engine there is nothing to set or
        // to report, so these calls do nothing.

        public static void OpenOrientationInExport(bool isOpen)
        {
        }

        public static void SetPdfParameter(int type, int value)
        {
        }

        public static void GetProcessProgress(ProgressCallBack callBack)
        {
        }

        public static void GetOldProcessProgress(OldProgressCallBack callBack)
        {
        }

        #endregion Engine settings

        /// <summary>
        /// Would recognise the pictures into dstPath (its extension gives the format); the
        /// engine is unavailable, so false.
        /// </summary>
        public static bool ProcessOCR(List<string> srcList, string dstPath, string language)
        {
            LogHelper.LogInfo(string.Format("ProcessOCR {0} page(s) to {1} ({2}): the OCR engine is unavailable",
                srcList?.Count ?? 0, dstPath, language));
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
