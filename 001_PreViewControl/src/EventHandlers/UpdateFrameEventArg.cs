using System;

namespace PreViewControl.EventHandlers
{
    /// <summary>
    /// Event data sent with each camera frame to be drawn in its device's pane.
    /// </summary>
    public class UpdateFrameEventArg : EventArgs
    {
        public int DeviceKey { get; set; }
        public IntPtr Data { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Size { get; set; }
    }
}
