using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Device change callback of camRegOutCallBackDeviceChange: the kind of change and the name of the device that was plugged in or removed.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void DeviceChangedHandle(int changeType, IntPtr deviceName);
}
