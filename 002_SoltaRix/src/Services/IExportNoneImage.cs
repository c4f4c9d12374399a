using System.Collections.Generic;
using System.Windows;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Models.Services;
using SoltaRix.ViewModels.VideoManager;

namespace SoltaRix.Services
{
    /// <summary>
    /// Exports pages to one document file (PDF, TIF, text and recognition formats).
    /// </summary>
    public interface IExportNoneImage
    {
        bool Export(string guid, NavigationEnum navigation, NavigationEnum hotkeyItemNagivation, List<string> srcPathList,
            OutputFormatEnum outputFormat, string destPath, string language, Window view, ServiceModel serviceModel,
            bool isUseIHQC, CompressionEnum compressionType, VideoManagerViewModel videoManagerViewModel, int type, string ttsName);
    }
}
