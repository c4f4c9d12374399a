/*
 * Checks that SDL2_PreViewImage passes a camera frame's device key, data pointer, width, height
 * and size unchanged to the preview grids as an UpdateFrameEventArg, published through the shared
 * EventAggregator and caught by a handler subscribed only around the call.
 */
using System;
using LanleVel.MVVM.Framework;
using PreViewControl;
using PreViewControl.EventHandlers;
using Xunit;

namespace SoltaRix.Tests
{
    public class PreviewControlTests
    {
        [Fact]
        public void A_camera_frame_reaches_the_preview_grids_through_the_event()
        {
            UpdateFrameEventArg received = null;
            EventHandler<UpdateFrameEventArg> handler = (s, e) => received = e;
            EventAggregator<UpdateFrameEventArg>.Instance.Event += handler;
            try
            {
                SDLRenderSvc.SDL2_PreViewImage(3, new IntPtr(42), 640, 480, 460800);
            }
            finally
            {
                // Removed in finally because the aggregator instance is static and shared, so a
                // leftover handler would keep capturing frames from later tests.
                EventAggregator<UpdateFrameEventArg>.Instance.Event -= handler;
            }

            Assert.NotNull(received);
            Assert.Equal(3, received.DeviceKey);
            Assert.Equal(new IntPtr(42), received.Data);
            Assert.Equal(640, received.Width);
            Assert.Equal(480, received.Height);
            Assert.Equal(460800, received.Size);
        }
    }
}
