using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.Services;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Exports pages to one document file through ExportApplictionHelper, with a progress window,
    /// and optionally speaks the recognised text into a wave file.
    /// </summary>
    public class ExportNoneImageService : IExportNoneImage
    {
        #region Fields
        // Kept in static fields so the GC does not collect them while the OCR library holds them.
        private static ProgressCallBack callBack;
        private static OldProgressCallBack oldCallBack;
        #endregion

        #region IExportNoneImage
        /// <summary>
        /// Starts the export on a worker thread and returns at once; EndExport closes the window,
        /// resumes the device and runs the e-mail or copy follow-up.
        /// </summary>
        public bool Export(string guid, NavigationEnum navigation, NavigationEnum hotkeyItemNagivation, List<string> srcPathList,
            OutputFormatEnum outputFormat, string destPath, string language, Window view, ServiceModel serviceModel,
            bool isUseIHQC, CompressionEnum compressionType, VideoManagerViewModel videoManagerViewModel, int type, string ttsName)
        {
            ExportApplictionHelper helper = ExportApplictionHelper.Instance;
            // type 0 shows the multi-thread OCR window, any other type the single progress window.
            if (type == 0)
            {
                callBack = new ProgressCallBack(helper.ProgressCallBackHandler);
                CmOCRProcessHelper.GetProcessProgress(callBack);
            }
            else
            {
                oldCallBack = new OldProgressCallBack(helper.OldProgressCallBackHandler);
                CmOCRProcessHelper.GetOldProcessProgress(oldCallBack);
            }
            helper.SetPDFCompression(outputFormat, isUseIHQC, compressionType);

            Window processWindow = helper.ShowProcessWindow(view, outputFormat, srcPathList, null, false, type);
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The OCR window's pictures are stamped here; captures were stamped when taken.
                    List<string> pages = serviceModel != null && serviceModel.Navigation == NavigationEnum.OCR
                        ? ImageProcessHelper.ToolBar_WaterMark(srcPathList, serviceModel.WatermarkParameter) : srcPathList;
                    helper.ExcuteExport(outputFormat, pages, destPath, compressionType, language);
                    if (!string.IsNullOrEmpty(ttsName))
                    {
                        SaveSpeech(helper, srcPathList, language, ttsName);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    helper.EndExport(hotkeyItemNagivation, navigation, guid, processWindow, destPath, srcPathList);
                }
            });
            return true;
        }
        #endregion

        #region Speech
        /// <summary>
        /// Recognises the pages into a text file beside the wave file, speaks that text into the
        /// wave file with the current voice and removes the text file.
        /// </summary>
        private void SaveSpeech(ExportApplictionHelper helper, List<string> srcPathList, string language, string ttsName)
        {
            string txtPath = Path.ChangeExtension(ttsName, ".txt");
            if (!CmOCRProcessHelper.ProcessOCR(srcPathList, txtPath, language) || !File.Exists(txtPath))
                return;
            string content = File.ReadAllText(txtPath).Trim();
            File.Delete(txtPath);
            if (string.IsNullOrEmpty(content))
                return;
            SpeechText.Instance.SaveToWav(content, ttsName, 0, 100, SpeechText.Instance.GetLanguageName());
            if (File.Exists(ttsName))
            {
                helper.AddFolder(ttsName, false);
            }
        }
        #endregion
    }
}
