using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers.WindowsAPI
{
    /// <summary>
    /// Deletes files through the Windows shell (SHFileOperation), to the recycle bin if asked.
    /// </summary>
    public static class WindowsFileManager
    {
        #region Win32

        private const uint FO_DELETE = 0x3;
        private const ushort FOF_SILENT = 0x4;
        private const ushort FOF_NOCONFIRMATION = 0x10;
        private const ushort FOF_ALLOWUNDO = 0x40;
        private const ushort FOF_NOERRORUI = 0x400;

        /// <summary>
        /// The 64-bit layout of SHFILEOPSTRUCTW.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEOPSTRUCT64
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        /// <summary>
        /// The 32-bit layout of SHFILEOPSTRUCTW, which the shell packs to 1 byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        private struct SHFILEOPSTRUCT32
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHFileOperationW")]
        private static extern int SHFileOperation64(ref SHFILEOPSTRUCT64 lpFileOp);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHFileOperationW")]
        private static extern int SHFileOperation32(ref SHFILEOPSTRUCT32 lpFileOp);

        #endregion Win32

        /// <summary>
        /// Deletes one file. Returns 0 on success, else the shell's error code (and sets errorMsg).
        /// </summary>
        public static int DeleteFile(string fileName, bool toRecycleBin, bool showDialog, bool showProgress, ref string errorMsg)
        {
            return DeleteFiles(new[] { fileName }, toRecycleBin, showDialog, showProgress, ref errorMsg);
        }

        /// <summary>
        /// Deletes the files in one shell operation. Returns 0 on success (also for no files), else
        /// the shell's error code (and sets errorMsg). Without a dialog the shell neither asks nor
        /// reports errors; without progress it shows no progress window.
        /// </summary>
        public static int DeleteFiles(string[] fileNames, bool toRecycleBin, bool showDialog, bool showProgress, ref string errorMsg)
        {
            if (fileNames.Length == 0)
                return 0;

            ushort flags = 0;
            if (toRecycleBin)
                flags |= FOF_ALLOWUNDO;
            if (!showDialog)
                flags |= FOF_NOCONFIRMATION | FOF_NOERRORUI;
            if (!showProgress)
                flags |= FOF_SILENT;
            // The shell takes the names as one string, each ended by a null and the list by another.
            string from = string.Join("\0", fileNames.Select(Path.GetFullPath)) + "\0\0";

            int result;
            bool aborted;
            if (IntPtr.Size == 8)
            {
                var operation = new SHFILEOPSTRUCT64 { wFunc = FO_DELETE, pFrom = from, fFlags = flags };
                result = SHFileOperation64(ref operation);
                aborted = operation.fAnyOperationsAborted;
            }
            else
            {
                var operation = new SHFILEOPSTRUCT32 { wFunc = FO_DELETE, pFrom = from, fFlags = flags };
                result = SHFileOperation32(ref operation);
                aborted = operation.fAnyOperationsAborted;
            }
            if (result == 0 && aborted)
                result = -1;
            if (result != 0)
                errorMsg = string.Format("Delete failed (shell code 0x{0:X}): {1}", result, string.Join(", ", fileNames));
            return result;
        }
    }
}
