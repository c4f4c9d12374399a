/*
 * Orders FileInfo objects by last write time, oldest first, for sorts that take an IComparer.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SoltaRix.ViewModels.FolderViewModelEx
{
    public class FileLastTimeComparer : IComparer<FileInfo>
    {
        public int Compare(FileInfo x, FileInfo y)
        {
            return x.LastWriteTime.CompareTo(y.LastWriteTime);
        }
    }
}
