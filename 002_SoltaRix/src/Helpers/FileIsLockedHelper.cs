using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Tells whether another program holds a file open.
    /// </summary>
    public static class FileIsLockedHelper
    {
        private const int OF_READWRITE = 2;

        private const int OF_SHARE_DENY_NONE = 0x40;

        private static readonly IntPtr HFILE_ERROR = new IntPtr(-1);

        [DllImport("kernel32.dll")]
        private static extern IntPtr _lopen(string lpPathName, int iReadWrite);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// True when the file exists and cannot be opened for reading and writing.
        /// </summary>
        public static bool IsFileOccupied(string filePath)
        {
            if (!File.Exists(filePath))
                return false;
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                try
                {
                    using (new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        return false;
                    }
                }
                catch (IOException)
                {
                    return true;
                }
            }
            IntPtr handle = _lopen(filePath, OF_READWRITE | OF_SHARE_DENY_NONE);
            if (handle == HFILE_ERROR)
                return true;
            CloseHandle(handle);
            return false;
        }
    }
}
