using System.Collections.Generic;
using SoltaRix.Enums;
using SoltaRix.Models.TempFile;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Keeps the pages of the temp file lists on disk so they can be recovered at the next start.
    /// </summary>
    public interface IRecoverTempFile
    {
        bool IsHaveTempFiles(NavigationEnum navigation);
        List<MultiPageModel> ReadMultiPageListFormDir(string dirIndex);
        List<MergePageModel> ReadMergePageListFormDir(string dirIndex);
        List<BookPageModel> ReadBookBasePageFormFiles(string dirIndex);
        List<BookSinglePageModel> ReadCoverPageFormFiles(string dirIndex);
        void WriteBookBasePageToFiles(BookPageModel pageModel);
    }
}
