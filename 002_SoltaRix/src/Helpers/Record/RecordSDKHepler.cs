// Stand-in for the maker's native video recording library. Encoding video needs its engine,
// which is not part of this build: the settings calls do nothing, checking the components,
// initialising, the library's own licence and starting a recording all answer false, nothing is
// recorded and the log says the recording engine is unavailable.
using LanleVel.Log;
using System;

namespace SoltaRix.Helpers.Record
{
    /// <summary>
    /// The recording library's calls (ScnLib_*).
    /// </summary>
    public static class RecordSDKHepler
    {
        private const string Unavailable = "the video recording engine is not available";

        #region Library

        /// <summary>
        /// False: the recording engine's components are not installed.
        /// </summary>
        public static bool ScnLib_CheckComponents()
        {
            LogHelper.LogInfo("ScnLib_CheckComponents: " + Unavailable);
            return false;
        }

        /// <summary>
        /// The library's own licence is refused: there is no engine to licence.
        /// </summary>
        public static bool ScnLib_SetLicenseA(string name, string email, string key)
        {
            return false;
        }

        /// <summary>
        /// False: the engine cannot start.
        /// </summary>
        public static bool ScnLib_Initialize()
        {
            LogHelper.LogInfo("ScnLib_Initialize: " + Unavailable);
            return false;
        }

        public static void ScnLib_Uninitialize()
        {
            LogHelper.LogInfo("ScnLib_Uninitialize");
        }

        #endregion Library

        #region Recording

        /// <summary>
        /// False: no recording can start.
        /// </summary>
        public static bool ScnLib_StartRecording()
        {
            LogHelper.LogInfo("ScnLib_StartRecording: " + Unavailable);
            return false;
        }

        /// <summary>
        /// False: nothing is ever recording.
        /// </summary>
        public static bool ScnLib_IsRecording()
        {
            return false;
        }

        public static void ScnLib_StopRecording()
        {
            LogHelper.LogInfo("ScnLib_StopRecording: nothing is recording");
        }

        /// <summary>
        /// A webcam frame for the recording; it is never called, as ScnLib_IsRecording is false.
        /// </summary>
        public static void ScnLib_InputWebcamFrame(IntPtr buffer, int width, int height, int bitsPerPixel)
        {
        }

        #endregion Recording

        #region Settings

        // Nothing to set without the engine.

        public static void ScnLib_SetVideoPathA(string path)
        {
        }

        public static void ScnLib_SetVideoResolution(int width, int height)
        {
        }

        public static void ScnLib_SetVideoQuality(int crf)
        {
        }

        public static void ScnLib_SetVideoFrameRate(double fps)
        {
        }

        public static void ScnLib_EnableVideoVariableFrameRate(bool enable)
        {
        }

        public static void ScnLib_SetVideoBitrate(int bitrate)
        {
        }

        public static void ScnLib_SetAudioBitrate(int bitrate)
        {
        }

        public static void ScnLib_SetCaptureRegion(int left, int top, int right, int bottom)
        {
        }

        public static void ScnLib_RecordWebcamOnly(bool enable)
        {
        }

        public static void ScnLib_SetWebcamDirection(bool isFlip, bool isUpsideDown)
        {
        }

        public static void ScnLib_RecordAudioSource(bool isPlayback, bool enable)
        {
        }

        public static void ScnLib_SelectAudioSourceDevice(bool isPlayback, int index)
        {
        }

        public static void ScnLib_MonitorVolumeLevel(bool enable)
        {
        }

        /// <summary>
        /// 0: no sound is taken without the engine.
        /// </summary>
        public static int ScnLib_GetAudioSourceVolumeLevel(bool isPlayback)
        {
            return 0;
        }

        #endregion Settings
    }
}
