/*
 * Declares two ways to save an image in a chosen output format and resolution: one takes a file
 * path, the other an image pointer.
 */
using System;
using SoltaRix.Enums;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Saves images in the chosen output format.
    /// </summary>
    public interface IImageOutputFormat
    {
        string ImageOutputFormatByPath(string oldPath, string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum output, int xDpi, int yDpi);
        /// <summary>
        /// Despite its name, oldPath is an IntPtr here, so callers pass an image pointer rather
        /// than a file path.
        /// </summary>
        void ImageOutputFormatWithNewPath(IntPtr oldPath, string newPath, OutputFormatEnum output, int xDpi, int yDpi);
    }
}
