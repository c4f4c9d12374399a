using System.Windows.Input;
using SoltaRix.Helpers;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Marks a temp list page done once its image was processed and saved.
    /// </summary>
    public class UpdateTempUIService : IUpdateTempUIWhenProcessComplete
    {
        /// <summary>
        /// Runs on the UI thread: the page shows the saved image and can be used again. A file the
        /// page had (a re-shot side of a merge pair) is deleted.
        /// </summary>
        public void UpdateTempUi(BasePageModel pageModel, ServiceModel serviceModel, string dstPath)
        {
            ApplicationHelper.Invoke(() =>
            {
                if (pageModel.FileInfo.Path != dstPath)
                    FileHelper.DeleteFile(pageModel.FileInfo.Path);
                pageModel.SrcPath = serviceModel.SrcPath;
                pageModel.FileInfo.Path = dstPath;
                pageModel.IsProcessing = false;
                pageModel.IsProcessComplate = true;
                pageModel.IsEnabled = true;
                CommandManager.InvalidateRequerySuggested();
            });
        }
    }
}
