/*
 * Prints files on Windows by handing all of them to the shell's "print" context-menu verb in one
 * call, whatever their types. CanPrint applies the same rules as the other print service. Videos
 * are never printable, and when the current folder contains non-image files, a file is marked
 * unprintable if any other file there has a different type.
 */
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.FolderView;
using SoltaRix.Services.Print;
using SoltaRix.ViewModels;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SoltaRix.Services.Windows.Print
{
    /// <summary>
    /// print service for xp 7 8 8.1 10
    /// </summary>
    public class WindowsPrintServices : IPrint
    {
        /// <summary>
        /// print list of content
        /// </summary>
        /// <param name="printFolderPath"></param>
        public void Print(List<string> printFolderPath)
        {
            //Folder direct print
            List<FileInfo> fileNames = printFolderPath.Select(path => new FileInfo(path)).ToList();
            // Every path is wrapped as a FileInfo; a null list makes Select throw.
            Services.Windows.Print.WindowsPrintServices.ExcutePrint(fileNames);
        }

        /// <summary>
        /// print flag
        /// </summary>
        /// <param name="currentFile"></param>
        public void CanPrint(FolderPreviewModel currentFile)
        {
            //printSide can not use for video
            FileTypeEnum fileType = FileTypeHelper.CheckFileType(currentFile.Path);
            // Video is the only type refused outright; every other rule depends on the rest of the
            // folder.
            if (fileType == FileTypeEnum.Video)
            {
                currentFile.IsPrint = false;
            }
            else
            {
                FolderViewModel folderviewmodel = ViewModelLocator.GetInstance().FolderViewModel;
                if (folderviewmodel.CurrentFiles.Where(x => (x.IsImage == false)).ToList().Count > 0)
                {
                    foreach (var item in folderviewmodel.CurrentFiles)
                    {
                        if (item == currentFile) continue;
                        if (fileType != FileTypeHelper.CheckFileType(item.Path))
                        {
                            currentFile.IsPrint = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// print
        /// </summary>
        /// <param name="filelist"></param>
        public static void ExcutePrint(List<FileInfo> filelist)
        {
            var sh = new ShellHelpers();
            // A default System.Drawing.Point is (0, 0), so the print menu is requested at the
            // screen origin.
            var pos = new System.Drawing.Point();
            //set menu position in screen
            sh.ShowContextMenu(filelist.ToArray(), "print", new System.Drawing.Point(System.Convert.ToInt32(pos.X), System.Convert.ToInt32(pos.Y)));
        }
    }
}
