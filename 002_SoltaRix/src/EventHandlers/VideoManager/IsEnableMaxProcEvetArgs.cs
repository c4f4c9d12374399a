using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// Capture is enabled or disabled by the number of images waiting to be processed.
    /// </summary>
    public class IsEnableMaxProcEvetArgs : EventArgs
    {
        public bool IsEnable { get; set; }

        /// <summary>
        /// Images being processed.
        /// </summary>
        public int CurProcessNum { get; set; }

        /// <summary>
        /// Most images allowed to wait.
        /// </summary>
        public int AllProcessNum { get; set; }
    }
}
