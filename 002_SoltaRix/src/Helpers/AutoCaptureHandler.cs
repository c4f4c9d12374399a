using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Auto capture callback of camStartAutoCapture: the current tick and the total ticks of one timing run.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void AutoCaptureHandler(int curValue, int totalValue);
}
