// Stand-in for the maker's conversion SDK (CmConvert): the list of pictures for the next PDF is
// kept here and the PDF is written in managed code by PdfTifCreateHelper.
using System.Collections.Generic;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Collects pictures and writes them into one PDF.
    /// </summary>
    public static class CmConvertHelper
    {
        private static readonly List<string> pdfList = new List<string>();

        /// <summary>
        /// Adds a picture as the next page of the PDF ConvertToPDF writes.
        /// </summary>
        public static void AddFileToPDFList(string path)
        {
            lock (pdfList)
            {
                pdfList.Add(path);
            }
        }

        /// <summary>
        /// Writes the collected pictures into a PDF at pdfPath (JPEG quality 1-100) and empties the
        /// list. 0 when it was written, -1 otherwise.
        /// </summary>
        public static int ConvertToPDF(string pdfPath, int quality)
        {
            List<string> pages;
            lock (pdfList)
            {
                pages = new List<string>(pdfList);
                pdfList.Clear();
            }
            return PdfTifCreateHelper.PDF_Image_Create(pages, pdfPath, quality) ? 0 : -1;
        }
    }
}
