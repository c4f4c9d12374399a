using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Preview frame callback of the camera SDK (camRegOutCallBackGetPreviewImage / camRegCallBackPreviewImage): frame data, width, height and byte size.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate Boolean FrameReceivedHandle(IntPtr src, int width, int height, int size);
}
