using System;
using System.Collections.Generic;

namespace SoltaRix.Services
{
    /// <summary>
    /// Reads the barcodes on an image of the image SDK.
    /// </summary>
    public interface IBarCodeRecognize
    {
        List<string> CodeRecognize(IntPtr image, int dimensionLine, int isSingleBarcode);
    }
}
