using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// Captured images were deleted before processing.
    /// </summary>
    public class TempFileDeleteImageEventArg : EventArgs
    {
        public List<string> DeletePath { get; set; }
    }
}
