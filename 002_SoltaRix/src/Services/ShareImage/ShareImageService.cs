using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using SoltaRix.EventHandlers.ShareImage;
using SoltaRix.Helpers;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using QRCoder;

namespace SoltaRix.Services.ShareImage
{
    /// <summary>
    /// Uploads images to the share server (last setting "Key_ShareImageUploadUrl"; its reply to
    /// each upload is the image's link) and shows the links with their QR code.
    /// </summary>
    public class ShareImageService : IShareImage
    {
        #region Fields
        private ShareImageDialog qrWindow;
        private ShareImageViewModel qrViewModel;
        #endregion

        #region IShareImage
        /// <summary>
        /// Uploads each image, publishing the progress, and returns the links one a line; empty
        /// when no upload gave a link.
        /// </summary>
        public string ShareImages(List<string> imagePaths)
        {
            string url = LastSettingHelper.ReadValue<string>("Key_ShareImageUploadUrl");
            if (string.IsNullOrEmpty(url))
                return string.Empty;

            List<string> links = new List<string>();
            for (int i = 0; i < imagePaths.Count; i++)
            {
                try
                {
                    string link = HttpService.UpdateService.Instance.UpLoadFile(url, App.SoftwareModel.Soft_Name, imagePaths[i]);
                    if (!string.IsNullOrWhiteSpace(link))
                        links.Add(link.Trim());
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                EventAggregator<ShareImageProStatusEventArg>.Instance.Publish(null, new ShareImageProStatusEventArg()
                {
                    Count = imagePaths.Count,
                    ProcessedCount = i + 1
                });
            }
            return string.Join(Environment.NewLine, links);
        }

        /// <summary>
        /// Writes the QR code of the links to a temp PNG file and returns its path.
        /// </summary>
        public string CreateQr(string urlLink)
        {
            string qrFilePath = PathHelper.GenerateTempFileName(".png");
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(urlLink, QRCodeGenerator.ECCLevel.Q))
            {
                File.WriteAllBytes(qrFilePath, new PngByteQRCode(data).GetGraphic(10));
            }
            return qrFilePath;
        }

        /// <summary>
        /// Shows the share window over the main window, loading until ShareImageEndEventArg.
        /// </summary>
        public void OpenQrWindow()
        {
            CloseQrWindow();
            if (qrViewModel == null)
                qrViewModel = new ShareImageViewModel();
            qrViewModel.IsLoading = true;
            qrViewModel.ProcessValue = 0;
            qrViewModel.ProcessText = string.Empty;
            qrWindow = new ShareImageDialog();
            qrWindow.DataContext = qrViewModel;
            qrWindow.Closed += (s, e) => qrWindow = null;
            RegionHelper.SetMaskWithWindow(ViewModelLocator.MainViewInstance, qrWindow);
            qrWindow.Show();
        }

        public void CloseQrWindow()
        {
            if (qrWindow != null)
            {
                qrWindow.Close();
                qrWindow = null;
            }
        }
        #endregion
    }
}
