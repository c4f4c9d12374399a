using System;

namespace SoltaRix.OCR.EventHandlers
{
    /// <summary>
    /// The file list of the OCR window changed (files were deleted); it is published without
    /// arguments.
    /// </summary>
    public class OCRFolderRefresh : EventArgs
    {
    }
}
