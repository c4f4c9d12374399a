/*
 * Prints a list of files, choosing the route by the type of the first file. Text, Word and Excel
 * files go to the shell's "print" context-menu verb, and anything else is passed to a bundled
 * printer executable as one argument string. ExtractParameterString builds that argument from the
 * current UI language and the file paths. CanPrint clears a file's print flag when it is a video,
 * or when the current folder holds non-image files and another file there has a different type.
 */
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.FolderView;
using SoltaRix.Services.Print;
using SoltaRix.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

namespace SoltaRix.Services.Windows.Print
{
    public class WindowsPrintForNimoPrinter : IPrint
    {
        /// <summary>
        /// Does nothing for a null or empty list. Only the first path decides the route, so a list
        /// of mixed types is sent entirely down one route.
        /// </summary>
        public void Print(List<string> printFolderPath)
        {
            if (printFolderPath == null || printFolderPath.Count == 0) return;
            switch (FileTypeHelper.CheckFileType(printFolderPath[0]))
            {
                case FileTypeEnum.Text:
                case FileTypeEnum.Word:
                case FileTypeEnum.Excel:
                    {
                        var list = new List<FileInfo>();
                        foreach (var p in printFolderPath)
                        {
                            list.Add(new FileInfo(p));
                        }
                        var sh = new ShellHelpers();
                        // A default System.Windows.Point is (0, 0), so the menu is requested at
                        // the screen origin.
                        var pos = new Point();
                        //set menu position in screen
                        sh.ShowContextMenu(list.ToArray(), "print", new System.Drawing.Point(System.Convert.ToInt32(pos.X), System.Convert.ToInt32(pos.Y)));
                    }
                    break;
                default:
                    {
                        string params1 = ExtractParameterString(printFolderPath);
                        // The executable path is the application's base directory joined directly
                        // to a fixed subfolder and file name.
                        string root = AppDomain.CurrentDomain.BaseDirectory + "Dynamics" + "\\" + "NimoPrint" + "\\" + "NimoPrinter 3.1.0.exe";

                        Process p = new Process();
                        p.EnableRaisingEvents = true;
                        p.SynchronizingObject = null;
                        p.StartInfo.FileName = root;
                        p.StartInfo.Arguments = params1;
                        // The working directory is set to the executable's own folder.
                        p.StartInfo.WorkingDirectory = Directory.GetParent(root).ToString();
                        p.Start();
                        // WaitForExit blocks the calling thread until the printer program closes.
                        p.WaitForExit();
                    }
                    break;
            }
        }
        /// <summary>
        /// Only ever sets IsPrint to false, never to true. When the folder holds only images, any
        /// non-video file keeps its flag; otherwise one other file of a different type is enough to
        /// clear it. The files come from the shared FolderViewModel's CurrentFiles.
        /// </summary>
        public void CanPrint(FolderPreviewModel currentFile)
        {
            //printSide can not use for video
            FileTypeEnum fileType = FileTypeHelper.CheckFileType(currentFile.Path);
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
        /// Builds a quoted, semicolon-separated string: the language code, the literal "Doc", then
        /// each path with its extension lowercased. Example: language "de-DE" and the file
        /// "C:\scan\Page.PNG" give DE;Doc;C:\scan\Page.png wrapped in double quotes. Unlisted
        /// languages use EN.
        /// </summary>
        private static string ExtractParameterString(IEnumerable<string> files)
        {
            string sResource = "\"";
            string sLanguage = string.Empty;
            switch (LanleVel.MVVM.Framework.LanguageHelper.CurrentLanguage.ToLower())
            {
                case "zh-cn":
                    {
                        sLanguage = "CN;";
                    }
                    break;
                case "zh-tw":
                    {
                        sLanguage = "CNTW;";
                    }; break;
                case "de-de":
                    {
                        sLanguage = "DE;";
                    }; break;
                case "fr-fr":
                    {
                        sLanguage = "FR;";
                    }; break;
                case "ru-ru":
                    {
                        sLanguage = "RU;";
                    }; break;
                default:
                    {
                        sLanguage = "EN;";
                    }
                    break;
            }
            sResource += sLanguage;
            sResource += "Doc;";

            foreach (var f in files)
            {
                var directory = Path.GetDirectoryName(f);
                var extension = Path.GetExtension(f);
                // Path.GetExtension returns null only for a null path, so only null entries are
                // skipped; a path without an extension is still added.
                if (extension == null) continue;
                var ex = extension.ToLower();
                string strPath = directory + "\\" + Path.GetFileNameWithoutExtension(f) + ex;
                sResource += strPath + ";";
            }
            // Drops the trailing semicolon left by the last path, or the one after "Doc" when no
            // path was added.
            sResource = sResource.Substring(0, sResource.Length - 1);
            sResource += "\"";

            return sResource;
        }

    }
}
