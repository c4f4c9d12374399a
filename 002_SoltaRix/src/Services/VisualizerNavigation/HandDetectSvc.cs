/*
 * Watches camera frames for a two-finger gesture on a single background thread, which StartDectect
 * creates lazily and starts. Every 150 ms while not paused, it copies the device's current frame
 * and runs hand detection. When the midpoint of the two detected points moves more than 10 pixels,
 * that point is scaled into render-window coordinates and a 30 ms DispatcherTimer starts.
 * Detection pauses until 20 ticks have passed. isStop pauses the loop, and isQuit ends it.
 */
using SoltaRix.Helpers.Algorithms;
using SoltaRix.Models;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace SoltaRix.Services.VisualizerNavigation
{
    public class HandDetectSvc
    {
        public static HandDetectSvc Instance => instance;

        private static HandDetectSvc instance = new HandDetectSvc();

        /// <summary>
        /// Size of the device's first render container, or of the main window when the container
        /// reports a zero size. TimerStart scales detected points by this size.
        /// </summary>
        private double RenderWinWidth { get; set; }

        private double RenderWinHeight { get; set; }


        private IRenderVisulizerOptionSvc renderSvc;
        private DispatcherTimer timer { get; set; }
        private int count { get; set; }

        private double centerX { get; set; }
        private double centerY { get; set; }
        private int deviceKey { get; set; }

        private bool isInit { get; set; }

        private Thread thread { get; set; }


        private bool isStop { get; set; }
        private bool isQuit { get; set; }

        /// <summary>
        /// Midpoint from the previous detection, used for the 10-pixel movement test.
        /// </summary>
        private double preFPointX = 0;
        private double preFPointY = 0;

        private CopyFrameModel FrameModel { get; set; }


        /// <summary>
        /// Runs its body only on the first call. devKey is used here only to size the render area,
        /// and the thread is created but not started.
        /// </summary>
        private void Init(int devKey)
        {
            if (!isInit)
            {
                renderSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
                FrameModel = new CopyFrameModel();
                var size = renderSvc.GetFirstContainerRect(devKey);
                if (size.Width > 0 && size.Height > 0)
                {
                    RenderWinWidth = size.Width;
                    RenderWinHeight = size.Height;
                }
                else
                {
                    RenderWinWidth = Application.Current.MainWindow.ActualWidth;
                    RenderWinHeight = Application.Current.MainWindow.ActualHeight;
                }
                LogHelper.LogInfo("RenderWinWidth:" + RenderWinWidth + ",RenderWinHeight:" + RenderWinHeight);
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(30);
                timer.Tick += Timer_Tick;
                thread = new Thread(Check);
            }
            isInit = true;
        }


        /// <summary>
        /// Ends the Check loop for good, while StopDectect only pauses it.
        /// </summary>
        public void Quit()
        {
            isStop = true;
            isQuit = true;
        }
        /// <summary>
        /// Stops the timer first, so a later tick cannot set isStop back to false.
        /// </summary>
        public void StopDectect()
        {
            if (!isInit) return;
            TimerStop();
            isStop = true;
        }


        /// <summary>
        /// Initialises on first use, records the device to watch and resumes detection. The thread
        /// is started only when it is not already running.
        /// </summary>
        public void StartDectect(int devKey)
        {
            if (!isInit)
            {
                Init(devKey);
            }
            deviceKey = devKey;
            if (thread == null)
            {
                return;
            }
            isStop = false;
            if (!thread.IsAlive)
            {
                thread.Start();
                LogHelper.LogInfo("Start two finger check thread");
            }
        }

        private void Check()
        {
            while (!isQuit)
            {
                Thread.Sleep(150);
                if (!isStop) 
                {
                    // A property cannot be passed by ref, so the frame model goes through a local
                    // and is stored back afterwards.
                    var tmpFrameModel = FrameModel;
                    DeviceListOps.Instance.CopyDataByDevice(ref tmpFrameModel,deviceKey);
                    FrameModel = tmpFrameModel;
                    // Frames with no data or a zero size are skipped.
                    if (FrameModel.Data != IntPtr.Zero && FrameModel.Width != 0 && FrameModel.Height != 0)
                    {
                        HandDetection(FrameModel.Data, FrameModel.Width, FrameModel.Height);
                    }
                }
            }
        }
        /// <summary>
        /// With a 30 ms interval, 20 ticks are about 600 ms, after which detection resumes.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            LogHelper.LogInfo("timer is on scale centerx:" + centerX + ",centery:" + centerY);
            count++;
            if (count >= 20)
            {
                timer.Stop();
                count = 0;
                isStop = false;
            }
        }
        private void TimerStop()
        {
            timer.Stop();
            count = 0;
        }

        /// <summary>
        /// Example: x = 640 in a 1280-wide frame with an 800-wide render area gives centerX = 400.
        /// Restarting the timer begins the 20-tick count again, and detection pauses meanwhile.
        /// </summary>
        private void TimerStart(double x, double y, double resolutionW, double resolutionH)
        {
            centerX = x * RenderWinWidth / resolutionW;
            centerY = y * RenderWinHeight / resolutionH;
            if (timer.IsEnabled)
            {
                timer.Stop();
            }
            timer.Start();
            isStop = true;

        }

        private void HandDetection(IntPtr data, int width, int height)
        {
            StringBuilder reStr = new StringBuilder();
            // A result of 0 means no hand. Otherwise reStr holds comma-separated numbers, and the
            // first four are read as x1, y1, x2, y2.
            int res = AlgorithmHelper.Hand_detection(data, width, height, 3, reStr);
            if (res == 0)
            {
                LogHelper.LogInfo("hand is leave return false");
                return;
            }
            var reStr1 = reStr.ToString();
            if (!string.IsNullOrEmpty(reStr1))
            {
                var rePoints = reStr1.Split(',');
                if (rePoints == null || rePoints.Count() < 4)
                {
                    return;
                }
                double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
                // TryParse already stores the value, and the Parse only repeats it. A field that
                // fails to parse stays 0, which blocks the trigger below.
                if (double.TryParse(rePoints[0], out x1))
                {
                    x1 = double.Parse(rePoints[0]);
                }
                if (double.TryParse(rePoints[1], out y1))
                {
                    y1 = double.Parse(rePoints[1]);
                }
                if (double.TryParse(rePoints[2], out x2))
                {
                    x2 = double.Parse(rePoints[2]);
                }
                if (double.TryParse(rePoints[3], out y2))
                {
                    y2 = double.Parse(rePoints[3]);
                }
                LogHelper.LogInfo("HandDetect x1:" + x1 + ",y1:" + y1 + ";x2:" + x2 + ",y2:" + y2);
                var x = (x1 + x2) / 2;
                var y = (y1 + y2) / 2;
                // Example: the previous midpoint is (100,100) and the new one is (105,112). The y
                // change of 12 exceeds 10, so the timer restarts if all four coordinates are
                // non-zero.
                if (Math.Abs(preFPointX - x) > 10 || Math.Abs(preFPointY - y) > 10)
                {
                    if (x1 !=0 && y1 != 0 && x2 !=0 && y2 != 0)
                    {
                        LogHelper.LogInfo("x:" + x + ",y:" + y);
                        TimerStop();
                        TimerStart(x, y, width, height);
                    }

                }
                // The previous point is updated on every reading, so movement is measured from the
                // last detection rather than the last trigger.
                preFPointX = x;
                preFPointY = y;
            }
        }
    }


}
