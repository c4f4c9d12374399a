using LanleVel.Log;
using System;
using System.IO;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Removes the source captures whose results are saved from the temp folder.
    /// </summary>
    public static class SaveImageHelper
    {
        /// <summary>
        /// Deletes the source capture at srcPath; its outputs are saved, so the file is no longer
        /// needed. The callers run it on a worker. A file still held open is kept.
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
        }
    }
}
