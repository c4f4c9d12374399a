using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Paths of the program's temp files and of the files it writes for the user.
    /// Temp files live under %LocalAppData%\SoltaRix\Temp:
    ///   &lt;Navigation&gt;[\&lt;child&gt;]            the process folder: pages of the temp lists, kept for recovery
    ///   &lt;Navigation&gt;[\&lt;child&gt;]\Src        captures before processing (and their single-page results)
    ///   &lt;Navigation&gt;[\&lt;child&gt;]\Display    pictures shown while a page is edited
    /// Output files are named prefix + number ("IMG0001.jpg") or prefix + date and time
    /// ("IMG20240131093005.jpg"), and never replace an existing file.
    /// </summary>
    public static class PathHelper
    {
        #region Fields

        private const string SrcFolderName = "Src";

        private const string DisplayFolderName = "Display";

        private const int DefaultNumberWidth = 4;

        private static readonly object sync = new object();

        private static readonly string tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SoltaRix", "Temp");

        /// <summary>
        /// The next number of each folder and prefix ("folder|prefix").
        /// </summary>
        private static readonly Dictionary<string, int> nextNumbers = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The number SetFileNo asked for; the next numbered name starts at least there.
        /// </summary>
        private static int? requestedNumber;

        private static int numberWidth = DefaultNumberWidth;

        private static string lastNumberKey;

        #endregion Fields

        #region Temp folders

        /// <summary>
        /// The folder holding every temp file of the program.
        /// </summary>
        public static string GetTempFolderPath()
        {
            Directory.CreateDirectory(tempFolder);
            return tempFolder;
        }

        /// <summary>
        /// A new file name with this extension (".jpg") in the temp folder.
        /// </summary>
        public static string GenerateTempFileName(string extension)
        {
            return Path.Combine(GetTempFolderPath(), Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// The process folder of a navigation, where the pages of its temp lists are kept.
        /// </summary>
        public static string GetProcessDirByNavigationEnum(NavigationEnum navigation)
        {
            return Path.Combine(tempFolder, navigation.ToString());
        }

        /// <summary>
        /// Creates the process folder of a navigation and its Src and Display folders.
        /// </summary>
        public static void CreateTemplePath(NavigationEnum navigation)
        {
            try
            {
                string dir = GetProcessDirByNavigationEnum(navigation);
                Directory.CreateDirectory(Path.Combine(dir, SrcFolderName));
                Directory.CreateDirectory(Path.Combine(dir, DisplayFolderName));
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Deletes every temp file of the program.
        /// </summary>
        public static void DeleteTemplePath()
        {
            try
            {
                if (Directory.Exists(tempFolder))
                    Directory.Delete(tempFolder, true);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// A new path for a capture of the navigation, in its Src folder. childPath (a hot-key
        /// preset, or a name such as "AI") gives a sub folder of its own.
        /// </summary>
        public static string CreateSrcTempleImageFilePath(NavigationEnum navigation, string childPath)
        {
            return CreateTempFile(Path.Combine(GetChildDir(navigation, childPath), SrcFolderName));
        }

        /// <summary>
        /// A new path for a processed page of the navigation, in its process folder, where it is
        /// kept for recovery until the temp list is exported or cleared.
        /// </summary>
        public static string CreateDstTempleImageFilePath(NavigationEnum navigation, string childPath)
        {
            return CreateTempFile(GetChildDir(navigation, childPath));
        }

        /// <summary>
        /// A new path for a processed result of a single capture, beside its source:
        /// "C:\...\Src\abc.jpg" gives "C:\...\Src\abc_1f2e3d4c.jpg".
        /// </summary>
        public static string CreateDstTempleImageFilePath(string srcPath)
        {
            string dir = Path.GetDirectoryName(srcPath);
            if (string.IsNullOrEmpty(dir))
                dir = GetTempFolderPath();
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, Path.GetFileNameWithoutExtension(srcPath) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".jpg");
        }

        /// <summary>
        /// A new path for the picture shown while a page of the navigation is edited.
        /// </summary>
        public static string CreateDisplayTempleImageFilePath(NavigationEnum navigation, string childPath)
        {
            return CreateTempFile(Path.Combine(GetChildDir(navigation, childPath), DisplayFolderName));
        }

        /// <summary>
        /// The paths of one half of a book spread captured to srcPath: the split source beside the
        /// capture (isSrc), the page in the book process folder, or its display picture (isDisplay).
        /// "abc.jpg" gives "abc_L.jpg" for the left half and "abc_R.jpg" for the right one.
        /// </summary>
        public static string GetBookTempFilePath(string srcPath, bool isLeft, bool isSrc, bool isDisplay)
        {
            string name = Path.GetFileNameWithoutExtension(srcPath) + (isLeft ? "_Left" : "_Right") + ".jpg";
            string dir;
            if (isSrc)
                dir = Path.GetDirectoryName(srcPath);
            else if (isDisplay)
                dir = Path.Combine(GetProcessDirByNavigationEnum(NavigationEnum.Book), DisplayFolderName);
            else
                dir = GetProcessDirByNavigationEnum(NavigationEnum.Book);
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// A new key for an item of the folder view.
        /// </summary>
        public static string GetItemKey()
        {
            return Guid.NewGuid().ToString();
        }

        #endregion Temp folders

        #region Output files

        /// <summary>
        /// Creates the output folder when it does not exist.
        /// </summary>
        public static void CreateDictByNavigationPath(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
                return;
            try
            {
                Directory.CreateDirectory(folderPath);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// The path of the output file of a capture, in its navigation's folder, named by its
        /// prefix and naming rule. isUpdateNumber moves the number on at once; isMultiPage gives
        /// the list file of a list-and-image format (the .xls of Excel_JPG) instead of its image.
        /// </summary>
        public static string GetFinalFilePath(ServiceModel serviceModel, bool isUpdateNumber, bool isMultiPage = false)
        {
            string extension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, !isMultiPage);
            return CreateFileFullPath(serviceModel.CurrentNavigationFolderPath, serviceModel.OutputInfo.Prefix, serviceModel.OutputInfo.NameFormat, serviceModel.OutputInfo.OutputFormat, extension, isUpdateNumber);
        }

        /// <summary>
        /// The output path of serviceModel with this extension.
        /// </summary>
        public static string CreateFileFullPath(ServiceModel serviceModel, string extension, bool isUpdateNumber)
        {
            return CreateFileFullPath(serviceModel.CurrentNavigationFolderPath, serviceModel.OutputInfo.Prefix, serviceModel.OutputInfo.NameFormat, serviceModel.OutputInfo.OutputFormat, extension, isUpdateNumber);
        }

        /// <summary>
        /// A free path in folder: prefix and the next number for NameFormatEnum.Number, prefix and
        /// the date and time for any other rule (callers put names of their own over that).
        /// Without an extension the one of outputFormat is used.
        /// </summary>
        public static string CreateFileFullPath(string folder, string prefix, NameFormatEnum nameFormat, OutputFormatEnum outputFormat, string extension, bool isUpdateNumber = false)
        {
            prefix = prefix ?? string.Empty;
            if (string.IsNullOrEmpty(extension))
                extension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(outputFormat, true);
            extension = extension.TrimStart('.');
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            string name;
            if (nameFormat == NameFormatEnum.Number)
            {
                lock (sync)
                {
                    int number = GetNextNumber(folder, prefix);
                    lastNumberKey = GetNumberKey(folder, prefix);
                    nextNumbers[lastNumberKey] = isUpdateNumber ? number + 1 : number;
                    name = prefix + number.ToString(CultureInfo.InvariantCulture).PadLeft(numberWidth, '0');
                }
            }
            else
            {
                name = prefix + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            return CreateNewNameIsExistSameFileName(Path.Combine(folder ?? string.Empty, name + "." + extension));
        }

        /// <summary>
        /// path itself when no file or folder has it, otherwise the first free "name (n).ext".
        /// </summary>
        public static string CreateNewNameIsExistSameFileName(string path)
        {
            if (string.IsNullOrEmpty(path) || (!File.Exists(path) && !Directory.Exists(path)))
                return path;
            string dir = Path.GetDirectoryName(path) ?? string.Empty;
            string name = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            for (int i = 1; ; i++)
            {
                string candidate = Path.Combine(dir, string.Format("{0} ({1}){2}", name, i, extension));
                if (!File.Exists(candidate) && !Directory.Exists(candidate))
                    return candidate;
            }
        }

        /// <summary>
        /// The next numbered name starts at least at fileNo ("0012"); its width sets the width of
        /// the numbers.
        /// </summary>
        public static void SetFileNo(string fileNo)
        {
            int number;
            if (!int.TryParse(fileNo, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) || number < 0)
                return;
            lock (sync)
            {
                requestedNumber = number;
                numberWidth = Math.Max(fileNo.Trim().Length, 1);
            }
        }

        /// <summary>
        /// The number the last numbered name moved on to, written as wide as SetFileNo asked.
        /// </summary>
        public static string GetFileNoStr()
        {
            lock (sync)
            {
                int number;
                if (lastNumberKey == null || !nextNumbers.TryGetValue(lastNumberKey, out number))
                    number = requestedNumber ?? 1;
                return number.ToString(CultureInfo.InvariantCulture).PadLeft(numberWidth, '0');
            }
        }

        /// <summary>
        /// Notes the number of a file added to the folder ("IMG0007.jpg"), so the next name of its
        /// prefix comes after it.
        /// </summary>
        public static void UpdateNumber(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            Match match = Regex.Match(Path.GetFileNameWithoutExtension(path), @"^(.*?)(\d+)$");
            int number;
            if (!match.Success || !int.TryParse(match.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return;
            lock (sync)
            {
                string key = GetNumberKey(Path.GetDirectoryName(path), match.Groups[1].Value);
                int next;
                if (!nextNumbers.TryGetValue(key, out next) || next <= number)
                    nextNumbers[key] = number + 1;
            }
        }

        /// <summary>
        /// True when the prefix is at most maxLength long and can be part of a file name.
        /// </summary>
        public static bool Valid(string prefix, int maxLength)
        {
            if (string.IsNullOrEmpty(prefix))
                return true;
            return prefix.Length <= maxLength && prefix.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// The folder of a full path.
        /// </summary>
        public static string GetDirByFullPath(string fullPath)
        {
            return string.IsNullOrEmpty(fullPath) ? string.Empty : Path.GetDirectoryName(fullPath);
        }

        /// <summary>
        /// The file name, with its extension, of a full path.
        /// </summary>
        public static string GetFileNameByFullPath(string fullPath)
        {
            return string.IsNullOrEmpty(fullPath) ? string.Empty : Path.GetFileName(fullPath);
        }

        /// <summary>
        /// True for the output formats made by text recognition.
        /// </summary>
        public static bool IsNeedOCRFormat(OutputFormatEnum outputFormat)
        {
            switch (outputFormat)
            {
                case OutputFormatEnum.PDF_Searchable:
                case OutputFormatEnum.PDF_Text:
                case OutputFormatEnum.Word:
                case OutputFormatEnum.Text:
                case OutputFormatEnum.Text_JPG:
                case OutputFormatEnum.Excel:
                case OutputFormatEnum.Epub_Text:
                    return true;
                default:
                    return false;
            }
        }

        #endregion Output files

        #region Private

        private static string GetChildDir(NavigationEnum navigation, string childPath)
        {
            string dir = GetProcessDirByNavigationEnum(navigation);
            if (!string.IsNullOrEmpty(childPath))
                dir = Path.Combine(dir, Path.GetFileNameWithoutExtension(childPath));
            return dir;
        }

        private static string CreateTempFile(string dir)
        {
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".jpg");
        }

        private static string GetNumberKey(string folder, string prefix)
        {
            return (folder ?? string.Empty).TrimEnd('\\', '/') + "|" + prefix;
        }

        /// <summary>
        /// One after the highest number of prefix in folder, and no lower than the number noted
        /// for it or asked for with SetFileNo.
        /// </summary>
        private static int GetNextNumber(string folder, string prefix)
        {
            int next = 1;
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                Regex pattern = new Regex("^" + Regex.Escape(prefix) + @"(\d+)$", RegexOptions.IgnoreCase);
                foreach (string file in Directory.GetFiles(folder))
                {
                    Match match = pattern.Match(Path.GetFileNameWithoutExtension(file));
                    int number;
                    if (match.Success && int.TryParse(match.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number >= next)
                        next = number + 1;
                }
            }
            int noted;
            if (nextNumbers.TryGetValue(GetNumberKey(folder, prefix), out noted))
                next = Math.Max(next, noted);
            if (requestedNumber.HasValue)
            {
                next = Math.Max(next, requestedNumber.Value);
                requestedNumber = null;
            }
            return next;
        }

        #endregion Private
    }
}
