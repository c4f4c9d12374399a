using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Services
{
    /// <summary>
    /// OCR export progress callback of the older interface: position, page and state.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate Boolean OldProgressCallBack(int pos, int page, int state);
}
