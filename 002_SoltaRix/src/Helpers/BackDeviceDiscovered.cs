using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Device discovery callback of camDiscoverByType: called once for each device found, and with index -1 when discovery is over.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void BackDeviceDiscovered(int deviceIndex, IntPtr deviceName);
}
