using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.VideoManager;
using System;
using System.IO;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Counts the shots between capture and saving, pausing capture while too many wait, and
    /// removes the source captures whose results are saved from the temp folder.
    /// </summary>
    public static class SaveImageHelper
    {
        /// <summary>
        /// Most shots in processing; capture pauses when they are reached.
        /// </summary>
        public const int MaxProcessNum = 10;

        private static readonly object sync = new object();
        private static int processNum;
        private static bool isPaused;

        /// <summary>
        /// A shot was taken and handed to its page's processing. At MaxProcessNum capture pauses
        /// (MainViewModelService.IsEnableMaxProcess) until every shot is saved.
        /// </summary>
        public static void AddProcessImage()
        {
            lock (sync)
            {
                if (++processNum < MaxProcessNum || isPaused)
                    return;
                isPaused = true;
            }
            EventAggregator<IsEnableMaxProcEvetArgs>.Instance.Publish(null, new IsEnableMaxProcEvetArgs { IsEnable = false, CurProcessNum = MaxProcessNum, AllProcessNum = MaxProcessNum });
        }

        /// <summary>
        /// Deletes the source capture at srcPath; its outputs are saved, so the file is no longer
        /// needed. The callers run it on a worker. A file still held open is kept. When the last
        /// shot in processing is saved a paused capture resumes.
        /// </summary>
        public static void AddSaveImage(string srcPath)
        {
            try
            {
                File.Delete(srcPath);
            }
            catch (Exception ex)
            {
                LogHelper.LogInfo("Source capture kept: " + srcPath + ": " + ex.Message);
            }
            lock (sync)
            {
                if (--processNum > 0 || !isPaused)
                    return;
                isPaused = false;
            }
            EventAggregator<IsEnableMaxProcEvetArgs>.Instance.Publish(null, new IsEnableMaxProcEvetArgs { IsEnable = true, CurProcessNum = 0, AllProcessNum = MaxProcessNum });
        }
    }
}
