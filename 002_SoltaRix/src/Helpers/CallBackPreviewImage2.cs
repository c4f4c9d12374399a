using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Merged preview frame callback of camMergeVideo: frame data, width, height and byte size.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool CallBackPreviewImage2(IntPtr data, int width, int height, int size);
}
