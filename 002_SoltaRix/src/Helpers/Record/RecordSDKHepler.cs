// Stand-in for the maker's native video recording library. Encoding video needs its engine,
// which is not part of this build: the settings calls are taken, but checking the components,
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

        #region Settings asked for

        private static string videoPath;
        private static int videoWidth;
        private static int videoHeight;
        private static int videoQuality;
        private static double videoFrameRate;
        private static bool isVariableFrameRate;
        private static int videoBitrate;
        private static int audioBitrate;
        private static System.Drawing.Rectangle captureRegion;
        private static bool isWebcamOnly;
        private static bool isWebcamFlip;
        private static bool isWebcamUpsideDown;
        private static bool isRecordAudio;
        private static int audioDevice;
        private static bool isMonitorVolume;

        #endregion Settings asked for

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
            LogHelper.LogInfo(string.Format("ScnLib_StartRecording {0} ({1}x{2}, {3} fps{4}, quality {5}, {6} kbit/s video, {7} kbit/s audio, region {8}, webcam only {9} flip {10} upside down {11}, audio {12} device {13} monitor {14}): {15}",
                videoPath, videoWidth, videoHeight, videoFrameRate, isVariableFrameRate ? " variable" : string.Empty, videoQuality, videoBitrate, audioBitrate,
                captureRegion, isWebcamOnly, isWebcamFlip, isWebcamUpsideDown, isRecordAudio, audioDevice, isMonitorVolume, Unavailable));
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
            LogHelper.LogInfo(string.Format("ScnLib_InputWebcamFrame {0}x{1}x{2}: {3}", width, height, bitsPerPixel, Unavailable));
        }

        #endregion Recording

        #region Settings

        public static void ScnLib_SetVideoPathA(string path)
        {
            videoPath = path;
        }

        public static void ScnLib_SetVideoResolution(int width, int height)
        {
            videoWidth = width;
            videoHeight = height;
        }

        public static void ScnLib_SetVideoQuality(int crf)
        {
            videoQuality = crf;
        }

        public static void ScnLib_SetVideoFrameRate(double fps)
        {
            videoFrameRate = fps;
        }

        public static void ScnLib_EnableVideoVariableFrameRate(bool enable)
        {
            isVariableFrameRate = enable;
        }

        public static void ScnLib_SetVideoBitrate(int bitrate)
        {
            videoBitrate = bitrate;
        }

        public static void ScnLib_SetAudioBitrate(int bitrate)
        {
            audioBitrate = bitrate;
        }

        public static void ScnLib_SetCaptureRegion(int left, int top, int right, int bottom)
        {
            captureRegion = System.Drawing.Rectangle.FromLTRB(left, top, right, bottom);
        }

        public static void ScnLib_RecordWebcamOnly(bool enable)
        {
            isWebcamOnly = enable;
        }

        public static void ScnLib_SetWebcamDirection(bool isFlip, bool isUpsideDown)
        {
            isWebcamFlip = isFlip;
            isWebcamUpsideDown = isUpsideDown;
        }

        public static void ScnLib_RecordAudioSource(bool isPlayback, bool enable)
        {
            isRecordAudio = enable;
        }

        public static void ScnLib_SelectAudioSourceDevice(bool isPlayback, int index)
        {
            audioDevice = index;
        }

        public static void ScnLib_MonitorVolumeLevel(bool enable)
        {
            isMonitorVolume = enable;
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
