/*
 * Runs desktop detection on one device's frames in a background thread and keeps the latest crop
 * rectangles for callers. A single shared instance is created on the first StartDetect. That call
 * resolves the render service, records the first container's size and starts the worker. Every 150
 * ms the worker copies a frame, runs the native detection, and lets the render service turn the
 * result text into rectangles scaled to that container. StartDetect and StopDetect toggle the
 * isStop flag, Quit ends the loop, and GetCropRects returns the latest rectangles or an empty list
 * while stopped.
 */
using SoltaRix.Helpers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Helpers.Algorithms;
using SoltaRix.ViewModels.Services.Visualizer;
using LanleVel.MVVM.Framework;
using LanleVel.Log;

namespace SoltaRix.Services.VisualizerNavigation
{
    public class DesktopDetectSvcs
    {
        private IRenderVisulizerOptionSvc renderSvc;
        private double RenderWinWidth { get; set; }
        private double RenderWinHeight { get; set; }
        private bool isInit { get; set; } = false;

        private Thread thread { get; set; } = null;

        private CopyFrameModel FrameModel { get; set; }

        private int deviceKey { get; set; }

        private bool isStop { get; set; }

        private bool isQuit { get; set; } = false;

        private List<MRectR> CropRects = new List<MRectR>();

        private static DesktopDetectSvcs instance = new DesktopDetectSvcs();

        public static DesktopDetectSvcs Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// Runs its body once. The container size is taken from the first device key passed in, and
        /// later starts with other keys keep that size.
        /// </summary>
        private void Init(int devKey)
        {
            if (!isInit)
            {
                renderSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
                FrameModel = new CopyFrameModel();
                var rect = renderSvc.GetFirstContainerRect(devKey);
                RenderWinWidth = rect.Width;
                RenderWinHeight = rect.Height;
                LogHelper.LogInfo($"RenderWinWidth:{RenderWinWidth.ToString()},RenderWinHeight:{RenderWinHeight.ToString()}");
                // The thread is only created here. StartDetect starts it.
                thread = new Thread(new ThreadStart(Detect));
            }
            isInit = true;
        }

        /// <summary>
        /// The loop exits at its next check after the current 150 ms sleep. Setting isStop too
        /// makes GetCropRects return an empty list from now on.
        /// </summary>
        public void Quit()
        {
            isQuit = true;
            isStop = true;
        }
        public void StopDetect()
        {
            if (!isInit)
            {
                return;
            }
            isStop = true;
            // Closes detection right away, rather than waiting for the loop, which also closes it
            // on every cycle while stopped.
            renderSvc.CloseDesktopDetect(deviceKey);
        }

        public void StartDetect(int devKey)
        {
            if (!isInit)
            {
                Init(devKey);
            }
            if (thread == null)
            {
                return;
            }
            deviceKey = devKey;
            isStop = false;
            // The thread is started only once. Later calls just clear isStop so the running loop
            // resumes.
            if (!thread.IsAlive)
            {
                thread.Start();
                LogHelper.LogInfo("Start desktop detect thread");
            }
        }

        public void SetDeviceKey(int devKey)
        {
            this.deviceKey = devKey;
        }

        private void Detect()
        {
            while (!isQuit)
            {
                // A 150 ms pause between polls, or about six to seven frames per second at most.
                Thread.Sleep(150);
                if (!isStop)
                {
                    // Copied to a local because a property cannot be passed by ref.
                    CopyFrameModel fm = FrameModel;
                    DeviceListOps.Instance.CopyDataByDevice(ref fm, deviceKey);
                    FrameModel = fm;
                    // Frames with no data or a zero width or height are skipped.
                    if (FrameModel.Data != IntPtr.Zero && FrameModel.Width != 0 && FrameModel.Height != 0)
                    {
                        DesktopDetect(FrameModel.Data, FrameModel.Width, FrameModel.Height);
                    }
                }
                else
                {
                    // While stopped, detection is closed again on every cycle until detection
                    // resumes or Quit is called.
                    renderSvc.CloseDesktopDetect(deviceKey);
                }
            }
        }

        private void DesktopDetect(IntPtr data, int width, int height)
        {
            // Pre-filled with 1024 null characters so the native routine has a buffer to write its
            // result text into.
            StringBuilder rects = new StringBuilder(new String('\0', 1024));
            AlgorithmHelper.Desktop_detection(data, width, height, 3, rects);
            string str = rects.ToString();

            // The rates map frame pixels to the render container. For example, a 1920-pixel-wide
            // frame in a 960-wide container gives 0.5.
            double widRate = RenderWinWidth / width;
            double heiRate = RenderWinHeight / height;
            List<MRectR> rcs = new List<MRectR>();
            renderSvc.OpenSetDesktopDetect(deviceKey, widRate, heiRate, str, ref rcs);
            // The list is replaced as a whole, so a list already returned by GetCropRects is not
            // changed.
            this.CropRects = rcs;
        }

        /// <summary>
        /// Returns the stored list instance itself, or a new empty list while stopped.
        /// </summary>
        public List<MRectR> GetCropRects()
        {
            if (isStop)
            {
                return new List<MRectR>();
            }

            return this.CropRects;
        }
    }
}
