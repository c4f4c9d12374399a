using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Services
{
    /// <summary>
    /// OCR export progress callback: position, page, state and the index of the working thread.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate Boolean ProgressCallBack(int pos, int page, int state, int nThreadIndex);
}
