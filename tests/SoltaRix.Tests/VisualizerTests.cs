/*
 * Exercises the visualizer's paths that run without WPF. SDL2RenderVisualizerSvc's live view and
 * split-screen layouts are caught as AddFrameEventArg through CatchLayout. Its desktop detection
 * turns a string of corner groups into MRectR crops. TitleBarViewModel turns a changed tab index
 * into VPNavigationSelectedChangedArg events. ExportStopMotion names its output file. Each event
 * test subscribes to the static EventAggregator only while its action runs and unsubscribes in
 * finally, so events from other tests never reach it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using LanleVel.MVVM.Framework;
using PreViewControl.EventHandlers;
using PreViewControl.SDL2_CS;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.ToolBar;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The visualizer's jobs as far as they run without WPF: the SDL2 panes of the live view and
    /// of split screen, the desktop detection result, the title bar's pages and the stop-motion
    /// export.
    /// </summary>
    public class VisualizerTests
    {
        /// <summary>
        /// Runs the action and returns what the PreViewControl layout event carried.
        /// </summary>
        private static AddFrameEventArg CatchLayout(Action action)
        {
            // Stays null if the action publishes no layout. If the action publishes several, the
            // last one is kept, because each one overwrites received.
            AddFrameEventArg received = null;
            EventHandler<AddFrameEventArg> handler = (s, e) => received = e;
            EventAggregator<AddFrameEventArg>.Instance.Event += handler;
            try
            {
                action();
            }
            finally
            {
                // Runs even when the action throws, so the shared static aggregator never keeps
                // this handler.
                EventAggregator<AddFrameEventArg>.Instance.Event -= handler;
            }
            return received;
        }

        [Fact]
        public void Opening_the_live_view_lays_one_SDL2_pane_on_the_camera()
        {
            var svc = new SDL2RenderVisualizerSvc();

            AddFrameEventArg layout = CatchLayout(() => svc.OpenPreview(5));

            Assert.NotNull(layout);
            Assert.Equal(ScreenSplitType.Normal, layout.SplitType);
            // One pane, keyed 0, shows device 5, the key given to OpenPreview, in the Normal
            // split.
            Assert.Equal(new Dictionary<int, int> { { 0, 5 } }, layout.DevWindows);
        }

        [Fact]
        public void Every_split_screen_layout_reaches_the_SDL2_panes_under_its_own_name()
        {
            var svc = new SDL2RenderVisualizerSvc();
            // Pane 0 shows device 1 and pane 1 holds -1. The test only checks that this dictionary
            // reaches the event.
            var panes = new Dictionary<int, int> { { 0, 1 }, { 1, -1 } };

            // Each VisualPreviewEnum value must map to the ScreenSplitType member of the same
            // name. A value with no such counterpart fails the string comparison.
            foreach (VisualPreviewEnum layoutType in Enum.GetValues(typeof(VisualPreviewEnum)))
            {
                AddFrameEventArg layout = CatchLayout(() => svc.AddPreview(panes, layoutType));

                Assert.NotNull(layout);
                Assert.Equal(layoutType.ToString(), layout.SplitType.ToString());
                // Same rather than Equal: the layout carries the caller's own dictionary, not a
                // copy.
                Assert.Same(panes, layout.DevWindows);
            }
        }

        [Fact]
        public void Desktop_detection_gives_one_crop_rectangle_per_desktop_found()
        {
            var svc = new SDL2RenderVisualizerSvc();
            var crops = new List<MRectR>();
            // A 200x100 desk square to the frame, then a 100x100 one turned by 90 degrees.
            string result = "100,100,300,100,300,200,100,200;500,500,500,600,400,600,400,500";

            // Each semicolon-separated group holds four x,y corners. For the first group,
            // (100,100) to (300,200), the midpoint is (200,150), with a width of 200 and a height
            // of 100. The second group runs from (400,500) to (500,600), giving a centre of
            // (450,550) and a width of 100, and its expected angle is 90.
            svc.OpenSetDesktopDetect(2, 0.5, 0.5, result, ref crops);

            // One crop per corner group, in the order the groups appear in the string.
            Assert.Equal(2, crops.Count);
            Assert.Equal(200f, crops[0].m_fCenterX, 3);
            Assert.Equal(150f, crops[0].m_fCenterY, 3);
            Assert.Equal(200f, crops[0].m_fWidth, 3);
            Assert.Equal(100f, crops[0].m_fHeight, 3);
            Assert.Equal(0f, crops[0].m_fAngle, 3);
            Assert.Equal(450f, crops[1].m_fCenterX, 3);
            Assert.Equal(550f, crops[1].m_fCenterY, 3);
            Assert.Equal(100f, crops[1].m_fWidth, 3);
            Assert.Equal(90f, crops[1].m_fAngle, 3);
        }

        [Fact]
        public void Desktop_detection_that_finds_nothing_gives_no_crop_rectangle()
        {
            var svc = new SDL2RenderVisualizerSvc();
            List<MRectR> crops = null;

            // The result holds only NUL characters and no corner group. Because crops starts as
            // null, Assert.Empty passing shows that the call assigns a new empty list through ref.
            svc.OpenSetDesktopDetect(2, 1, 1, "\0\0\0", ref crops);

            Assert.Empty(crops);
        }

        [Fact]
        public void Choosing_a_title_bar_tab_tells_the_visualizer_which_page_to_show()
        {
            var titleBar = new TitleBarViewModel();
            var received = new List<VPNavigationSelectedChangedArg>();
            EventHandler<VPNavigationSelectedChangedArg> handler = (s, e) => received.Add(e);
            EventAggregator<VPNavigationSelectedChangedArg>.Instance.Event += handler;
            try
            {
                // Setting 1 a second time publishes nothing: a repeated index is ignored. Index 3
                // publishes nothing and leaves NVIndex at 2, as the count of 2 and the last assert
                // show.
                titleBar.NVIndex = 1;
                titleBar.NVIndex = 1;
                titleBar.NVIndex = 2;
                titleBar.NVIndex = 3;
            }
            finally
            {
                EventAggregator<VPNavigationSelectedChangedArg>.Instance.Event -= handler;
            }

            // Each event carries the new page and the one before it: Visualizer to SplitScreen,
            // then SplitScreen to Whiteboard.
            Assert.Equal(2, received.Count);
            Assert.Equal(VPNavigationEnum.SplitScreen, received[0].NavigationEnum);
            Assert.Equal(VPNavigationEnum.Visualizer, received[0].PreNavigationEum);
            Assert.Equal(VPNavigationEnum.Whiteboard, received[1].NavigationEnum);
            Assert.Equal(VPNavigationEnum.SplitScreen, received[1].PreNavigationEum);
            Assert.Equal(2, titleBar.NVIndex);
        }

        [Fact]
        public void Stop_motion_export_is_named_from_its_settings_and_reports_no_file_when_the_recorder_refuses()
        {
            // As App.RegisterServices maps it.
            IocContainer.Register<IFileExtension, FileExtensionService>();
            // One 8x6 frame in a fresh temp folder is enough input, and the folder is deleted in
            // finally whatever the export does.
            string folder = Path.Combine(Path.GetTempPath(), "SoltaRixStopMotion", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string frame = Path.Combine(folder, "frame.png");
            using (Bitmap bitmap = new Bitmap(8, 6))
                bitmap.Save(frame, System.Drawing.Imaging.ImageFormat.Png);
            string exported = null;
            try
            {
                // With the name Clip and the Number format, the callback receives Clip0001.mp4
                // inside the chosen folder.
                VisualizerNavigationViewModelService.ExportStopMotion(folder, "Clip", NameFormatEnum.Number, OutputFormatEnum.MP4, CompressionEnum.High,
                    new List<string> { frame }, 10, path => exported = path);

                // The recording library is not here: the recorder refuses at once, and the page
                // hears of a path where no file is, so it warns instead of listing it.
                Assert.Equal(Path.Combine(folder, "Clip0001.mp4"), exported);
                Assert.False(File.Exists(exported));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
