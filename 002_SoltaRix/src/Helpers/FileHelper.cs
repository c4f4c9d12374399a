using LanleVel.Log;
using SoltaRix.Enums;
using SoltaRix.Models.FolderView;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// File operations shared by the folder view and the capture services.
    /// </summary>
    public static class FileHelper
    {
        #region Names and paths

        /// <summary>
        /// The MD5 of the UTF-8 text as 32 lower-case hex digits.
        /// </summary>
        public static string GenerateMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                StringBuilder result = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    result.Append(b.ToString("x2"));
                return result.ToString();
            }
        }

        /// <summary>
        /// True when the new name keeps the extension of the old one and has a name before it.
        /// </summary>
        public static bool MatchExtentName(string newName, string oldName)
        {
            if (string.IsNullOrWhiteSpace(newName) || string.IsNullOrWhiteSpace(Path.GetFileNameWithoutExtension(newName)))
                return false;
            return string.Equals(Path.GetExtension(newName), Path.GetExtension(oldName), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the full path is shorter than maxLength and its file name has no character a
        /// file name cannot hold.
        /// </summary>
        public static bool Valid(string fullPath, int maxLength)
        {
            if (string.IsNullOrEmpty(fullPath) || fullPath.Length >= maxLength)
                return false;
            string name = Path.GetFileName(fullPath);
            return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// The name a renamed file gets in dir: newName without surrounding spaces, or
        /// "name (n).ext" when a file there already has that name.
        /// </summary>
        public static string CheckRenameRule(string dir, string newName)
        {
            string name = (newName ?? string.Empty).Trim();
            return Path.GetFileName(PathHelper.CreateNewNameIsExistSameFileName(Path.Combine(dir, name)));
        }

        /// <summary>
        /// True when the output of the capture is a picture per page (JPG, PNG, BMP, TIF); false
        /// for documents and lists.
        /// </summary>
        public static bool CheckIsImage(ServiceModel serviceModel)
        {
            switch (serviceModel.OutputInfo.OutputFormat)
            {
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.PNG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.TIF:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for the formats that hold several pages in one file.
        /// </summary>
        public static bool CheckIsMultiOutputFormat(OutputFormatEnum outputFormat)
        {
            switch (outputFormat)
            {
                case OutputFormatEnum.PDF:
                case OutputFormatEnum.PDF_Searchable:
                case OutputFormatEnum.PDF_Text:
                case OutputFormatEnum.TIF:
                case OutputFormatEnum.Word:
                case OutputFormatEnum.Text:
                case OutputFormatEnum.Excel:
                case OutputFormatEnum.Epub:
                case OutputFormatEnum.Epub_Text:
                    return true;
                default:
                    return false;
            }
        }

        #endregion Names and paths

        #region Files

        /// <summary>
        /// Reads the size of the file into the folder item. IgnoreZeroSize keeps the size the item
        /// has while the file is still empty (being written).
        /// </summary>
        public static void LoadAttribute(string path, FolderPreviewModel model, LoadModeEnum mode)
        {
            if (model == null || string.IsNullOrEmpty(path) || !File.Exists(path))
                return;
            FileInfo info = new FileInfo(path);
            if (mode == LoadModeEnum.IgnoreZeroSize && info.Length == 0)
                return;
            model.Size = info.Length;
        }

        /// <summary>
        /// Writes text to the file, creating its folder.
        /// </summary>
        public static void WriteFile(string path, string content)
        {
            try
            {
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                File.WriteAllText(path, content ?? string.Empty);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Deletes the file when it exists.
        /// </summary>
        public static void DeleteFile(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    File.Delete(path);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Moves a file, replacing a file at the destination.
        /// </summary>
        public static void Move(string srcPath, string destPath)
        {
            string dir = Path.GetDirectoryName(destPath);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            if (File.Exists(destPath))
                File.Delete(destPath);
            File.Move(srcPath, destPath);
        }

        /// <summary>
        /// Opens the file for reading while other programs may still read and write it.
        /// </summary>
        public static FileStream ReadFileOpen(string path)
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        /// <summary>
        /// Width and height of a picture file, read from its header; empty when it cannot be read.
        /// </summary>
        public static System.Drawing.Size GetImageSize(string path)
        {
            try
            {
                using (FileStream stream = ReadFileOpen(path))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream, false, false))
                {
                    return image.Size;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("GetImageSize " + path + ": " + ex.Message);
                return System.Drawing.Size.Empty;
            }
        }

        #endregion Files

        #region Excel

        /// <summary>
        /// Adds a row (content, image file, link, date, time) to the workbook excelName in folder,
        /// creating it with the header row first.
        /// </summary>
        public static bool AppentExcel(string folder, string content, string imagePath, string excelName, string sheetName, List<string> headerList)
        {
            IExcelService excelService = ViewModelLocator.GetInstance().IExcelService;
            if (!CreateExcelFolderWhenNotExist(folder, excelService, excelName, sheetName, headerList))
                return false;
            return excelService.AppendExcel(Path.Combine(folder, excelName), content, imagePath, sheetName, headerList);
        }

        /// <summary>
        /// Creates the workbook excelName in folder with its header row when it does not exist.
        /// True when it exists afterwards.
        /// </summary>
        public static bool CreateExcelFolderWhenNotExist(string folder, IExcelService excelService, string excelName, string sheetName, List<string> headerList)
        {
            try
            {
                Directory.CreateDirectory(folder);
                string path = Path.Combine(folder, excelName);
                if (excelService.ExcelIsExist(path))
                    return true;
                return excelService.CreateExcel(path, sheetName, headerList ?? new List<string>());
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }

        #endregion Excel
    }
}
