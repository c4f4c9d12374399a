using System.Collections.Generic;
using SoltaRix.Models.Services;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Prepares a capture before image processing: crops and returns the images found.
    /// </summary>
    public interface INavigationBeforeProcess
    {
        List<ImageInfoModel> BeforeProcess(ServiceModel serviceModel, double previewWidth, double previewHeight, bool isNeedConvertA5 = false);
    }
}
