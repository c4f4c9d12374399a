/*
 * Declares cdecl, ANSI entry points into three native libraries loaded by relative paths under
 * STR: layout loading and teardown, OCR initialization and teardown, and a path-based test call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SoltaRix.Helpers.Export
{
    public class STRSDKHelper
    {
        private const string STRLayout_DLL_PATH = "STR\\CmSTR_Layout.dll";
        private const string STROCR_DLL_PATH = "STR\\CmSTR_OCR.dll";
        private const string STROCR_G_DLL_PATH = "STR\\CmSTR_OCR_G.dll";

        /// <summary>
        /// The StringBuilder arguments are marshaled as output buffers, and the native side writes
        /// at most their capacity, so callers must size them first.
        /// </summary>
        [DllImport(STROCR_G_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "clrTest_path_1")]
        public static extern Boolean clrTest_path_1([MarshalAs(UnmanagedType.LPStr)]string filepath, int type, [MarshalAs(UnmanagedType.LPStr)]StringBuilder LayoutName, [MarshalAs(UnmanagedType.LPStr)]StringBuilder res_str);

        [DllImport(STRLayout_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "clrLoadLayoutFile")]
        public static extern Int32 clrLoadLayoutFile(string path);

        [DllImport(STRLayout_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "uninit")]
        public static extern Int32 uninit();

        [DllImport(STROCR_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "init_ocr")]
        public static extern Int32 init_ocr([MarshalAs(UnmanagedType.LPStr)]string path);

        [DllImport(STROCR_DLL_PATH, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "uninit_ocr")]
        public static extern Int32 uninit_ocr();
    }
}
