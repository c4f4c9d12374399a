using System;
using System.IO;
using System.Reflection;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Services
{
    /// <summary>
    /// Speech output of the book pages: whether it can run, its warning dialog, and the text the
    /// OCR left in its temp folder (%TEMP%\OCRTempFile\&lt;assembly name&gt;).
    /// </summary>
    public class RecogTheadSvc
    {
        #region Fields
        private static readonly RecogTheadSvc instance = new RecogTheadSvc();
        private bool isTTSWaringNoPop;
        #endregion

        private RecogTheadSvc()
        {
            // The "don't show again" choice of the warning is kept in the last settings.
            isTTSWaringNoPop = LastSettingHelper.ReadValue<bool>("Key_TTSWaring_IsNoPopNextTime");
        }

        public static RecogTheadSvc Instance
        {
            get { return instance; }
        }

        #region Properties
        /// <summary>
        /// True when speech can be made: the system has a text-to-speech voice installed.
        /// </summary>
        public bool IsEnabled
        {
            get { return SpeechText.Instance.GetIsInstanlledVoices(); }
        }

        /// <summary>
        /// True when the user asked not to see the speech warning again.
        /// </summary>
        public bool IsTTSWaringNoPop
        {
            get { return isTTSWaringNoPop; }
            set { isTTSWaringNoPop = value; }
        }

        /// <summary>
        /// Folder the OCR writes its text results to.
        /// </summary>
        private string OCRTempDirectory
        {
            get { return Path.Combine(Path.GetTempPath(), "OCRTempFile", Assembly.GetExecutingAssembly().GetName().Name); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the speech warning over the main window.
        /// </summary>
        public void PopTTSWaring()
        {
            TTSWaringWin win = new TTSWaringWin();
            win.DataContext = new TTSWaringViewModel();
            IocContainer.Resolve<ISubWindowShowDialog>().ShowDialog(win);
        }

        /// <summary>
        /// Deletes the OCR results, for example after the recognition language changed. A file
        /// still in use is left and logged.
        /// </summary>
        public void DeleteOCRTempFile()
        {
            string dir = OCRTempDirectory;
            if (!Directory.Exists(dir))
                return;
            foreach (string file in Directory.GetFiles(dir))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
        }
        #endregion
    }
}
