using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.Services;
using LanleVel.Log;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Reads barcodes through the barcode functions of the camera SDK.
    /// </summary>
    public class BarCodeRecognizeService : IBarCodeRecognize
    {
        #region Fields
        private static bool isInit = false;
        private static readonly object initLock = new object();
        #endregion

        #region IBarCodeRecognize
        /// <summary>
        /// Saves the image to a temp file and recognises the whole image. The SDK returns the codes
        /// as one text, a code a line. isSingleBarcode 1 keeps only the first code. dimensionLine
        /// (1 for 2D codes) has no parameter in the SDK call, which reads both kinds.
        /// </summary>
        public List<string> CodeRecognize(IntPtr image, int dimensionLine, int isSingleBarcode)
        {
            List<string> codes = new List<string>();
            if (image == IntPtr.Zero)
                return codes;
            string tmpPath = PathHelper.GenerateTempFileName(".jpg");
            try
            {
                InitBarcoder();
                MImage head = (MImage)Marshal.PtrToStructure(image, typeof(MImage));
                ImageProcessHelper.SaveImage(tmpPath, image, -1, -1, 100);
                IntPtr result = CamSDKHelper.RecognizeBarcode(tmpPath, 0, 0, head.Width, head.Height);
                string text = result == IntPtr.Zero ? string.Empty : Marshal.PtrToStringAnsi(result);
                if (!string.IsNullOrEmpty(text))
                {
                    codes = text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries)
                                .Select(s => s.Trim())
                                .Where(s => s.Length > 0)
                                .ToList();
                }
                if (isSingleBarcode == 1 && codes.Count > 1)
                {
                    codes = codes.Take(1).ToList();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                if (File.Exists(tmpPath))
                    File.Delete(tmpPath);
            }
            return codes;
        }
        #endregion

        #region Private
        /// <summary>
        /// The barcode library is initialised once, on first use.
        /// </summary>
        private static void InitBarcoder()
        {
            lock (initLock)
            {
                if (isInit)
                    return;
                CamSDKHelper.InitBarcoder();
                isInit = true;
            }
        }
        #endregion
    }
}
