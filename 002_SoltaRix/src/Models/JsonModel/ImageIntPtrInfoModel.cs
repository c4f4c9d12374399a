using System;

namespace SoltaRix.Models.JsonModel
{
    /// <summary>
    /// A native image cut out of a capture.
    /// </summary>
    public class ImageIntPtrInfoModel
    {
        public IntPtr Image { get; set; }
    }
}
