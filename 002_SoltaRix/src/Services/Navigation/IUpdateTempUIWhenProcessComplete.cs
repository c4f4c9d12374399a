using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Shows a processed page in the temp file list.
    /// </summary>
    public interface IUpdateTempUIWhenProcessComplete
    {
        void UpdateTempUi(BasePageModel pageModel, ServiceModel serviceModel, string dstPath);
    }
}
