/*
 * Builds blank MergePageModel items with an empty path and ModelType 1. The two static methods
 * differ only in IsProcessing, which is true in CreateMergePageWithProcess and false in
 * CreateMergePage.
 */
using SoltaRix.Models.TempFile;
using System.Windows;

namespace SoltaRix.Services.Navigation
{
    public class MergePageFactory
    {
        public static MergePageModel CreateMergePage()
        {
            return new MergePageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = string.Empty,
                    ModelType = 1
                },
                IsProcessing = false
            };
        }

        public static MergePageModel CreateMergePageWithProcess()
        {
            return new MergePageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = string.Empty,
                    ModelType = 1
                },
                IsProcessing = true
            };
        }
    }
}
