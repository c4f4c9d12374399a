using System;
using System.IO;
using System.Text;
using LanleVel.Log;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Writes recognised barcodes to a UTF-8 text list, one barcode a line.
    /// </summary>
    public class BarcodeTextService : ITextService
    {
        public bool TextIsExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Creates the list file empty.
        /// </summary>
        public bool CreateText(string path)
        {
            bool isSuccess = false;
            try
            {
                File.WriteAllText(path, "", Encoding.UTF8);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Appends one line to the list file.
        /// </summary>
        public bool AppendText(string path, string content)
        {
            bool isSuccess = false;
            try
            {
                File.AppendAllText(path, content + Environment.NewLine, Encoding.UTF8);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                isSuccess = false;
            }
            return isSuccess;
        }
    }
}
