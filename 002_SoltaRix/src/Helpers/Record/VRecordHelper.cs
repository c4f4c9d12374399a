/*
 * Wraps two native recording layers: the ScnLib calls in RecordSDKHepler handle screen recording
 * and stop-motion export, and the cam calls in CamSDKHelper handle multi-camera recording with an
 * optional inset camera merged into the main picture. Stop-motion export sets ScnLib to
 * webcam-only mode, starts a file, and pushes decoded image files as frames from a background
 * task. It then stops the recording and runs the caller's callback on the UI dispatcher.
 * Multi-camera recording registers a merge callback that pushes merged frames back to the main
 * device, opens every device, and starts the file; StopMultiRecord undoes these steps. The static
 * microphone list from GetAllMicrophoneName, MainDevKey and IsInserting are shared by every call.
 */
using SoltaRix.Models;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace SoltaRix.Helpers.Record
{
    /// <summary>
    /// Has no behaviour of its own: it only carries unmanaged buffer pointers, their byte size and
    /// the frame dimensions, and it frees nothing.
    /// </summary>
    public class RecordBufferMode
    {
        public IntPtr YUVPtr;
        public IntPtr SrcPtr;
        public IntPtr DestPtr;
        public int PtrSize;
        public int Width;
        public int Height;
    }

    public class VRecordHelper
    {
        /// <summary>
        /// Passed as the first argument of every ScnLib audio-source call, so enabling, selecting
        /// and metering the microphone all address the same source.
        /// </summary>
        static bool bPlayback = false;

        static int m_nRecordFPS = 30;
        static int m_nVideoBitrate = 0; // kilobits per seconds
        static int m_RecordWidth = 0;
        static int m_RecordHeight = 0;
        /// <summary>
        /// Share of the recording width given to the inset camera in StartMultiRecord; for example,
        /// 0.25 of 1920 gives 480 pixels.
        /// </summary>
        static double m_SubScale = 0.25;

        /// <summary>
        /// GetAllMicrophoneName replaces this list as a whole. Its Count bounds the microphone
        /// indices accepted by StartMultiRecord and StartRecordScreen, so while it is empty every
        /// index is treated as no microphone.
        /// </summary>
        public static List<string> g_vectorAudioMDeviceList = new List<string>();

        static Queue<CopyFrameModel> ImageDatas = new Queue<CopyFrameModel>();
        /// <summary>
        /// Created eagerly; since nearly all state is static, every caller of Instance shares the
        /// same settings.
        /// </summary>
        private static VRecordHelper instance = new VRecordHelper();
        public static bool IsRecordSubCamera = false;
        /// <summary>
        /// Set true while stop-motion frames are being pushed. It is cleared when the export ends
        /// or throws, by StopMultiRecord, and by a failed StartMultiRecord.
        /// </summary>
        public static bool IsInserting { get; set; }
        static int SubDevKey = 1;
        /// <summary>
        /// Key of the first device given to StartMultiRecord; the merge callback pushes frames to
        /// it and StopMultiRecord stops its recording.
        /// </summary>
        internal static int MainDevKey = 0;

        /// <summary>
        /// Unmanaged buffer reused for every stop-motion frame; it is reallocated only when a
        /// frame's byte size differs from the previous one.
        /// </summary>
        static CopyFrameModel StopMotionBuffer = new CopyFrameModel();

        static byte[] ImageData;

        /// <summary>
        /// Handed to camMergeVideo; holding it in a field keeps the delegate reachable from managed
        /// code while the merge is registered.
        /// </summary>
        CallBackPreviewImage2 RecviceMergeFrameEvent;

        public static VRecordHelper Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// 定格动画导出
        /// </summary>
        /// <param name="exportPath"></param>
        public void StartStopMotionExport(List<string> imgPaths, int fps, int quality, string exportPath, Action action)
        {
            // A null or empty list returns before the callback runs; in every other case the
            // callback is invoked exactly once.
            if (imgPaths == null || imgPaths.Count <= 0)
            {
                return;
            }
            // The output resolution comes from the first image; later images are still pushed at
            // their own dimensions.
            var size = FileHelper.GetImageSize(imgPaths.FirstOrDefault());
            int w = size.Width;
            int h = size.Height;

            // Stops any running ScnLib recording, then turns the microphone off, sets a fixed
            // frame rate of fps and quality as CRF, and turns on the webcam-only switch that
            // StartRecordScreen turns off.
            StopRecord();
            RecordMicrophone(false);
            SetVideoFrameRate(false, fps);
            SetVideoQuality(quality);
            RecordWebcamOnly(true);
            RecordSDKHepler.ScnLib_EnableVideoVariableFrameRate(false);
            RecordSDKHepler.ScnLib_SetWebcamDirection(false, true);

            // On failure the callback runs at once on the calling thread, and no task is started.
            bool bOK = StartRecord(exportPath, w, h);
            if (!bOK)
            {
                LogHelper.LogError("Stop Motion Export To Start Record Error");
                action();
                return;
            }
            IsInserting = true;
            // Only existing files are processed; a missing file is skipped without sleeping or
            // advancing index.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    int index = 0;
                    Stopwatch sw = new Stopwatch();
                    foreach (var imgPath in imgPaths)
                    {
                        if (File.Exists(imgPath))
                        {
                            sw.Restart();
                            System.IO.FileInfo fileInfo = new FileInfo(imgPath);
                            if (ImageData == null || ImageData.Length != fileInfo.Length)
                            {
                                ImageData = new byte[fileInfo.Length];
                            }
                            ImageData = System.IO.File.ReadAllBytes(imgPath);

                            System.IO.MemoryStream memstream = new System.IO.MemoryStream(ImageData);
                            System.Drawing.Bitmap src = new System.Drawing.Bitmap(memstream);
                            if (src.Width > 0 && src.Height > 0)
                            {
                                Rectangle rect = new Rectangle(0, 0, src.Width, src.Height);
                                // Locking as Format24bppRgb yields 3 bytes per pixel whatever the
                                // file's own format, which matches the bpp of 24 given to
                                // SetFrame.
                                BitmapData srcData = src.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                                //为目标位图分配内存
                                IntPtr srcPtr = srcData.Scan0;

                                // The stride includes row padding to a 4-byte multiple, and
                                // Math.Abs covers bottom-up bitmaps; for example, width 101 gives
                                // 303 bytes padded to 304, so height 10 gives 3040 bytes.
                                int srcSize = Math.Abs(srcData.Stride) * srcData.Height;
                                if (StopMotionBuffer.Data == IntPtr.Zero || StopMotionBuffer.DataSize != srcSize)
                                {
                                    StopMotionBuffer.Data = Marshal.AllocHGlobal(srcSize);
                                    StopMotionBuffer.DataSize = srcSize;
                                }
                                // The copy is made before UnlockBits because Scan0 stays valid
                                // only while the bits are locked.
                                VRecordHelper.CopyMemory(StopMotionBuffer.Data, srcPtr, srcSize);
                                
                                if (StopMotionBuffer.Data != IntPtr.Zero)
                                {
                                    SetFrame(StopMotionBuffer.Data, src.Width, src.Height, 24);
                                }

                                src.UnlockBits(srcData);//解锁内存区域
                            }
                            src.Dispose();
                            memstream.Dispose();
                            sw.Stop();
                            var timeSlot = sw.ElapsedMilliseconds;
                            index++;
                            LogHelper.LogInfo("Stop Motion one ticks:" + sw.ElapsedMilliseconds + ",index:" + index);
                            // Pacing example: with fps 10 and 40 ms of work, the thread sleeps
                            // (1000 - 40) / 10 = 96 ms. When the work takes more than a second the
                            // result is negative and Math.Max makes it 0.
                            Thread.Sleep(Math.Max(0, (1000 - (int)(timeSlot)) / fps));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends the loop for the remaining images, but the continuation
                    // below still runs.
                    LogHelper.LogError(ex);
                    IsInserting = false;
                }

            }).ContinueWith((r) =>
            {
                // The continuation runs whether the task finished or faulted. It waits a second,
                // stops ScnLib, then invokes the callback on the UI thread and blocks until it
                // returns.
                Thread.Sleep(1000);
                StopRecord();
                IsInserting = false;
                System.Windows.Application.Current.Dispatcher.Invoke(action);
            });
        }


        /// <summary>
        /// Copies Length bytes from Source to Destination; the caller must make sure both regions
        /// hold at least Length bytes.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CopyMemory")]
        public static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);



        /// <summary>
        /// Merge callback: it forwards each merged frame to the main device's recording and reports
        /// success when the native call returns 0.
        /// </summary>
        private bool RecviceMergeFrame(IntPtr data, int width, int height, int size)
        {
            return CamSDKHelper.camPushRecordFrame(MainDevKey, data, width, height, size, 1) == 0;
        }


        /// <summary>
        /// The first device is the main picture. The last device becomes the inset only when
        /// isRecordSubCamera is set and more than one device is given.
        /// </summary>
        public bool StartMultiRecord(List<BaseDevice> devices, string filePath, int micphone, int width, int height, bool isRecordSubCamera, int crf)
        {
            if (devices == null || devices.Count <= 0)
                return false;

            if (m_RecordWidth != width || m_RecordHeight != height)
            {
                m_RecordWidth = width;
                m_RecordHeight = height;
            }
            IsRecordSubCamera = isRecordSubCamera;

            if (ImageDatas != null)
            {
                // Clears frames queued by an earlier session, under the same lock that other users
                // of the queue take.
                lock (ImageDatas)
                {
                    ImageDatas.Clear();
                }
            }


            //需要注册合成图像的回调函数。
            MainDevKey = devices.FirstOrDefault().CurrentDevice.Key;
            // A key of -1 with a zero position and width means camMergeVideo gets no inset camera.
            int i_key = -1;
            int x = 0;
            int y = 0;
            int w = 0;
            if (isRecordSubCamera && devices.Count > 1)
            {   
                var device = devices.Last();
                //需要插入的摄像头
                i_key = device.CurrentDevice.Key;
                // Example: width 1920 and height 1080 with a 1280x720 inset give 480 (already a
                // multiple of 4), then height 480*720/1280 = 270, x = 1440 and y = 1080-270-10 =
                // 800. The inset sits flush right, 10 pixels above the bottom; a width of 1366
                // would give 341 rounded down to 340.
                int tmp_w = (int)(width * m_SubScale);
                int newImgWidth = (tmp_w / 4) * 4;
                int newImgHeight = device.CurrentResolution.Height * newImgWidth / device.CurrentResolution.Width;
                x = width - newImgWidth;
                y = height - newImgHeight - 10;
                w = newImgWidth;
            }

            // The handler is attached and the merge registered before any device's OpenRecord
            // call; StopMultiRecord detaches the same handler with -=.
            RecviceMergeFrameEvent += RecviceMergeFrame;
            CamSDKHelper.camMergeVideo(MainDevKey, i_key, x, y, w, 0, RecviceMergeFrameEvent, System.IntPtr.Zero);

            foreach (var device in devices)
            {
                device.OpenRecord();
            }

            int i_res = 0;
            // Becomes 1 whenever a sub camera is requested, even when only one device was given
            // and no inset was merged.
            int nTmp = isRecordSubCamera ? 1 : 0;

            if (micphone >= 0 && micphone < g_vectorAudioMDeviceList.Count)
            {
                i_res = CamSDKHelper.camStartUVCRecord(MainDevKey, micphone, nTmp, filePath, crf);
            }
            else
            {
                i_res = CamSDKHelper.camStartUVCRecord(MainDevKey, -1, nTmp, filePath, crf);
            }

            // A negative native result closes every device's recording again and reports false.
            if (i_res < 0)
            {
                foreach (var device in devices)
                {
                    device.CloseRecord();
                }
                IsInserting = false;
                return false;
            }
            else
                return true;
        }

        public void StopMultiRecord()
        {
            // Closes the devices held by DeviceListOps, not the list passed to StartMultiRecord.
            // It then clears the merge with -1 keys and a null callback and stops the main
            // device's recording.
            if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
            {
                foreach (var device in DeviceListOps.Instance.DeviceList)
                {
                    device.CloseRecord();
                }
            }
            CamSDKHelper.camMergeVideo(-1, -1, 0, 0, 0, 0, null, System.IntPtr.Zero);
            CamSDKHelper.camStopUVCRecord(MainDevKey);

            System.Threading.Thread.Sleep(100);
            // The handler is detached only after the 100 ms pause that follows the stop call.
            RecviceMergeFrameEvent -= RecviceMergeFrame;
            IsInserting = false;
        }

        public void Init()
        {
            try
            {
                // Each setup step only logs its failure and goes on to the next; an exception is
                // logged by message only.
                if (!RecordSDKHepler.ScnLib_CheckComponents())
                {
                    LogHelper.LogInfo("--ScnLib_CheckComponents--false--");
                }
                if (!RecordSDKHepler.ScnLib_SetLicenseA("YOUR_LICENSE_NAME", "YOUR_LICENSE_EMAIL", "YOUR_LICENSE_KEY"))
                {
                    LogHelper.LogInfo("--ScnLib_SetLicenseA--false--");
                }

                if (!RecordSDKHepler.ScnLib_Initialize())
                {
                    LogHelper.LogInfo("m_RecordHelper.ScnLib_Initialize--false");
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.LogError(ex.Message);
            }
        }

        public void UnInit()
        {
            RecordSDKHepler.ScnLib_Uninitialize();
        }

        /// <summary>
        /// Resolution and path are set before recording starts; StartRecordScreen passes 0x0 and
        /// sets the capture region separately. The result is the ScnLib start result.
        /// </summary>
        bool StartRecord(string filePath, int width, int height)
        {
            LogHelper.LogInfo(string.Format("StartRecord-B w:{0} h:{1}", width, height));
            RecordSDKHepler.ScnLib_SetVideoResolution(width, height);
            RecordSDKHepler.ScnLib_SetVideoPathA(filePath);
            bool bOK = RecordSDKHepler.ScnLib_StartRecording();
            if (bOK)
            {
                LogHelper.LogInfo("ScnLib_StartRecording-TRUE");
                return bOK;
            }
            else
            {
                LogHelper.LogInfo("ScnLib_StartRecording-FALSE");
                return bOK;
            }
        }

        /// <summary>
        /// Stops only when ScnLib reports a recording in progress, and returns true in every case.
        /// </summary>
        bool StopRecord()
        {
            LogHelper.LogInfo("StopRecord");
            if (RecordSDKHepler.ScnLib_IsRecording())
            {
                RecordSDKHepler.ScnLib_StopRecording();
                LogHelper.LogInfo("ScnLib_StopRecording End");
            }

            return true;
        }

        public bool StartRecordScreen(string path, int audioindex, int left, int top, int right, int bottom)
        {
            StopRecord();

            // A valid index enables, selects and meters that microphone; any other index leaves
            // the earlier ScnLib microphone settings unchanged.
            if (audioindex < g_vectorAudioMDeviceList.Count && audioindex >= 0)
            {
                RecordMicrophone(true);
                SelectMicrophone(audioindex);
                MonitorVolumeLevel(true);
            }

            m_nRecordFPS = 30;
            RecordWebcamOnly(false);
            SetRecordRegion(left, top, right, bottom);
            bool bOK = StartRecord(path, 0, 0);
            if (!bOK)
            {
                LogHelper.LogError("camStartRecord-ERR_UNKNOW;");
                return false;
            }
            return true;
        }

        public void StopRecordScreen()
        {
            StopRecord();
        }

        public void RecordWebcamOnly(bool bEnable)
        {
            RecordSDKHepler.ScnLib_RecordWebcamOnly(bEnable);
        }

        /// <summary>
        /// Frames that arrive while ScnLib is not recording are dropped, yet the method still
        /// returns true.
        /// </summary>
        bool SetFrame(IntPtr buf, int width, int height, int bpp)
        {
            if (RecordSDKHepler.ScnLib_IsRecording())
            {
                RecordSDKHepler.ScnLib_InputWebcamFrame(buf, width, height, bpp);
            }

            return true;
        }

        public List<string> GetAllMicrophoneName()
        {
            List<string> microphoneNameList = new List<string>();

            int nMicCount = 0;

            // When the count call returns non-zero, an empty list is stored, and every microphone
            // index is then rejected.
            if (0 == CamSDKHelper.camGetAudioDevCount(ref nMicCount))
            {
                for (int i = 0; i < nMicCount; i++)
                {
                    StringBuilder pMicName = new StringBuilder(new string('\0', 256));
                    CamSDKHelper.camGetAudioDevName(i, pMicName);
                    microphoneNameList.Add(pMicName.ToString());
                }
            }
            g_vectorAudioMDeviceList = microphoneNameList;
            return microphoneNameList;
        }

        void RecordMicrophone(bool bEnable)
        {
            RecordSDKHepler.ScnLib_RecordAudioSource(bPlayback, bEnable);
        }
        public void SelectMicrophone(int nIndex)
        {
            RecordSDKHepler.ScnLib_SelectAudioSourceDevice(bPlayback, nIndex);
        }

        public void MonitorVolumeLevel(bool bEnable)
        {
            RecordSDKHepler.ScnLib_MonitorVolumeLevel(bEnable);
        }

        public int GetMicrophoneVolumeLevel()
        {
            return RecordSDKHepler.ScnLib_GetAudioSourceVolumeLevel(bPlayback);
        }


        // Set the quality of recorded video(compression ratio). 2~51, less is better.
        public void SetVideoQuality(int nCRF)
        {
            RecordSDKHepler.ScnLib_SetVideoQuality(nCRF);
        }

        //Set the frame rate of the recording screen One of 10, 15, 25, 30, 40, 50, 60
        public void SetVideoFrameRate(bool bVariable, double dFPS)
        {
            RecordSDKHepler.ScnLib_SetVideoFrameRate(dFPS);
        }

        public void SetVideoBitrate(int nVideoBitrate)
        {
            // The value is kept in m_nVideoBitrate as well as being passed to ScnLib.
            m_nVideoBitrate = nVideoBitrate;
            RecordSDKHepler.ScnLib_SetVideoBitrate(nVideoBitrate);
        }

        public void SetAudioBitrate(int nAudioBitrate)
        {
            RecordSDKHepler.ScnLib_SetAudioBitrate(nAudioBitrate);
        }

        public void SetRecordRegion(int left, int top, int right, int bottom)
        {
            RecordSDKHepler.ScnLib_SetCaptureRegion(left, top, right, bottom);
        }
    }
}
