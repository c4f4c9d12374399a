using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Finger detection callback of camStartFingleTranslate: state is the number of points, mPoints the native MPoint array.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool callbackFingleTranslate(int state, IntPtr mPoints);
}
