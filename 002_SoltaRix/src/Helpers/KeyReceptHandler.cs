using System;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Key receive callback of KeyRegCallBackKeyRecept: the value of the key pressed on the key button device.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void KeyReceptHandler(int keyValue);
}
