/*
 * Builds placeholder MultiPageModel items with an empty path, ModelType 1 and IsEnabled false. The
 * three static methods differ in whether the export check is shown and whether IsProcessing is
 * set.
 */
using SoltaRix.Models.TempFile;
using System.Windows;

namespace SoltaRix.Services.Navigation
{
    public class MultiPageFactory
    {
        /// <summary>
        /// Export check visible and IsProcessing true.
        /// </summary>
        public static MultiPageModel CreateMultiPageWithExportAndProcessing()
        {
            MultiPageModel fileModel = new MultiPageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = string.Empty,
                    ModelType = 1
                },
                ExportCheckedVisibility = Visibility.Visible,
                IsEnabled = false,
                IsProcessing = true
            };
            return fileModel;
        }

        /// <summary>
        /// Export check visible, IsProcessing left at its default.
        /// SubCameraCapture.BeforeMultiCapture uses this and then sets ModelType to 2.
        /// </summary>
        public static MultiPageModel CreateMultiPageWithExport()
        {
            MultiPageModel fileModel = new MultiPageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = string.Empty,
                    ModelType = 1
                },
                ExportCheckedVisibility = Visibility.Visible,
                IsEnabled = false
            };
            return fileModel;
        }

        /// <summary>
        /// The only variant that collapses the export check.
        /// </summary>
        public static MultiPageModel CreateMultiPage()
        {
            MultiPageModel fileModel = new MultiPageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = string.Empty,
                    ModelType = 1
                },
                ExportCheckedVisibility = Visibility.Collapsed,
                IsEnabled = false
            };
            return fileModel;
        }
    }
}
