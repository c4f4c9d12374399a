using System.Collections.Generic;

namespace SoltaRix.Services.ShareImage
{
    /// <summary>
    /// Shares images through a link and its QR code.
    /// </summary>
    public interface IShareImage
    {
        string ShareImages(List<string> imagePaths);
        string CreateQr(string urlLink);
        void OpenQrWindow();
        void CloseQrWindow();
    }
}
