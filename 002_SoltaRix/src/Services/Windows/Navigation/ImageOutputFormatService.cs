/*
 * Saves a scanned image in the chosen output format, either from a native image handle through
 * CmImageHelper or from an existing file through ImageProcessHelper. Both path-building entry
 * points form the target from the folder, prefix, name format and the extension registered for the
 * format, write the image there and return that path. PNG and BMP use a fixed quality of 75, and
 * the JPG variants use the configured compression value. TIF goes through a temporary JPG beside
 * the target, which is turned into a single-page TIF and then deleted.
 */
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubWindows;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.IO;

namespace SoltaRix.Services.Windows.Navigation
{
    public class ImageOutputFormatService: IImageOutputFormat
    {
        /// <summary>
        /// Returns an empty string and writes nothing when the handle is zero. Otherwise it returns
        /// the new path whatever the save did, since SaveImage reports nothing back.
        /// </summary>
        public string ImageOutputFormat(IntPtr oldPath, string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum output, int xDpi, int yDpi)
        {
            if (oldPath == IntPtr.Zero)
            {
                LogHelper.LogError("oldImage IntPtr is Zero");
                return string.Empty;
            }
            string newPath = GetNewPath(navigationPath, prefix, nameFormat, output);
            SaveImage(oldPath, newPath, output, xDpi, yDpi);
            return newPath;
        }

        /// <summary>
        /// Same contract as ImageOutputFormat, except that a missing source file gives an empty
        /// string.
        /// </summary>
        public string ImageOutputFormatByPath(string oldPath, string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum output, int xDpi, int yDpi)
        {
            if (!File.Exists(oldPath))
            {
                LogHelper.LogError("oldPath not exist");
                return string.Empty;
            }
            string newPath = GetNewPath(navigationPath, prefix, nameFormat, output);
            // 75 applies to PNG, BMP and the JPG a TIF is made from; the JPG variants use the
            // configured compression value instead.
            var saveCompressionValue = 75;
            // Any other unlisted format is not converted, yet the new path is still
            // returned.
            switch (output)
            {
                case OutputFormatEnum.PNG:
                case OutputFormatEnum.BMP:
                    ImageProcessHelper.ConvertImage(oldPath, newPath, saveCompressionValue);
                    break;
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.Text_JPG:
                case OutputFormatEnum.Excel_JPG:
                    saveCompressionValue = IocContainer.Resolve<IJPGCompression>().GetJPGCompressionValue();
                    ImageProcessHelper.ConvertImage(oldPath, newPath, saveCompressionValue);
                    break;
                case OutputFormatEnum.TIF:
                    // Example: a target "D:\out\Scan1.tif" uses "D:\out\Scan1_tmp.jpg" as its
                    // intermediate image.
                    string tempImagePath = Path.GetDirectoryName(newPath) + "\\" + Path.GetFileNameWithoutExtension(newPath) + "_tmp.jpg";
                    ImageProcessHelper.ConvertImage(oldPath, tempImagePath, saveCompressionValue);
                    var imageList = new List<string>();
                    imageList.Add(tempImagePath);
                    PdfTifCreateHelper.TIFCreate(imageList, newPath);
                    // The intermediate JPG is removed once the TIF has been built.
                    File.Delete(tempImagePath);
                    break;
            }
            return newPath;
        }

        /// <summary>
        /// Writes to a path the caller supplies instead of one from GetNewPath; a zero handle
        /// returns silently.
        /// </summary>
        public void ImageOutputFormatWithNewPath(IntPtr oldPath, string newPath,OutputFormatEnum output, int xDpi, int yDpi)
        {
            if (oldPath == IntPtr.Zero)
            {
                return;
            }
            SaveImage(oldPath, newPath, output, xDpi, yDpi);
        }


        /// <summary>
        /// The extension comes from the IFileExtension service, resolved on each call, and the file
        /// name itself is composed by PathHelper.CreateFileFullPath.
        /// </summary>
        private static string GetNewPath(string navigationPath, string prefix, NameFormatEnum nameFormat, OutputFormatEnum output)
        {
            var extension = IocContainer.Resolve<IFileExtension>();
            var standardName = extension.GetExtensionNameFromType(output);
            string newPath = PathHelper.CreateFileFullPath(navigationPath, prefix, nameFormat, output, standardName);
            return newPath;
        }

        /// <summary>
        /// Formats other than BMP, PNG, the three JPG variants and TIF are not saved at all.
        /// </summary>
        private void SaveImage(IntPtr oldPath, string newPath, OutputFormatEnum output, int xDpi, int yDpi)
        {
            int saveCompressionValue = 75;
            switch (output)
            {
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PNG:
                    CmImageHelper.mcvSaveImage(newPath, oldPath, xDpi, yDpi, saveCompressionValue, false);
                    break;
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.Text_JPG:
                case OutputFormatEnum.Excel_JPG:
                    saveCompressionValue = IocContainer.Resolve<IJPGCompression>().GetJPGCompressionValue();
                    CmImageHelper.mcvSaveImage(newPath, oldPath, xDpi, yDpi, saveCompressionValue, false);
                    break;
                case OutputFormatEnum.TIF:
                    string tempImagePath = Path.GetDirectoryName(newPath) + "\\" + Path.GetFileNameWithoutExtension(newPath) + "_tmp.jpg";
                    // The intermediate JPG uses the default 75, not the configured JPG
                    // compression.
                    CmImageHelper.mcvSaveImage(tempImagePath, oldPath, xDpi, yDpi, saveCompressionValue, false);
                    var imageList = new List<string>();
                    imageList.Add(tempImagePath);
                    var success=PdfTifCreateHelper.TIFCreate(imageList, newPath);
                    File.Delete(tempImagePath);
                    break;
            }
        }
    }
}
