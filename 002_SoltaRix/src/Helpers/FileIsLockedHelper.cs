using System;
using System.IO;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Tells whether another program holds a file open.
    /// </summary>
    public static class FileIsLockedHelper
    {
        /// <summary>
        /// True when the file exists and cannot be opened for reading and writing.
        /// </summary>
        public static bool IsFileOccupied(string filePath)
        {
            if (!File.Exists(filePath))
                return false;
            try
            {
                using (new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete))
                {
                    return false;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return true;
            }
        }
    }
}
