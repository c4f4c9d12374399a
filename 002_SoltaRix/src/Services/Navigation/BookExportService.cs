/*
 * Turns an ordered list of page image paths into the list of files to export, according to the
 * export type. The list is read as pairs at indices i and i + 1, with empty strings marking blank
 * page slots. For Combine, CombineExport merges each pair into a new temp image on a background
 * task while a modal progress window is shown. The window's cancel action sets a flag that the
 * loop checks. A merge exception is rethrown on the calling thread after the window closes, and a
 * cancel reaches the caller as an exception.
 */
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;

namespace SoltaRix.Services.Navigation
{
    public class BookExportService : IBookExport
    {
        /// <summary>
        /// 处理导出列表
        /// </summary>
        /// <param name="exportType"></param>
        /// <returns></returns>
        public List<string> BookExport(ExportType exportType, List<string> exportList, int compressionRate)
        {
            List<string> resultList = new List<string>();
            switch (exportType)
            {
                case ExportType.NotCombine:
                    // Each pair is swapped and empty entries are kept: ["a","b","c","d"] gives
                    // ["b","a","d","c"]. An odd count makes exportList[i + 1] throw.
                    for (int i = 0; i < exportList.Count; i += 2)
                    {
                        resultList.Add(exportList[i + 1]);
                        resultList.Add(exportList[i]);
                    }
                    break;
                case ExportType.NotCombineFlipRight:
                    // Order is kept and null or empty entries are dropped.
                    foreach (var item in exportList)
                    {
                        if (!string.IsNullOrEmpty(item))
                            resultList.Add(item);
                    }
                    break;
                case ExportType.Combine:
                    // Requires at least two entries.
                    var second = exportList[1];
                    var lastsSecond = exportList[exportList.Count - 2];
                    //黑窗 横向 第一页，最后一页为空（单页Left能看right为空） 纵向 第一页 右页为空 纵向 最后一页 左页为空
                    if (string.IsNullOrEmpty(second) && string.IsNullOrEmpty(lastsSecond))
                    {
                        // Trace with ["A","","B","C","","D"]: the two blanks are removed, giving
                        // ["A","B","C","D"], and the last entry moves to index 1, giving
                        // ["A","D","B","C"]. The pairs become (A,D) and (B,C). This changes the
                        // caller's list.
                        exportList.RemoveAt(1);
                        exportList.RemoveAt(exportList.Count - 2);
                        var last = exportList.Last();
                        exportList.Remove(last);
                        exportList.Insert(1, last);
                    }

                    // CombineExport fills resultList with the merged paths. A cancel throws here,
                    // so the partial list is not returned.
                    var isUserCancel = CombineExport(exportList, resultList, compressionRate);
                    if (isUserCancel)
                        throw new Exception("user cancel");
                    break;
                case ExportType.OddOnly:
                    if ((exportList == null) || exportList.Count == 0)
                    {
                        return resultList;
                    }
                    // Keeps non-empty entries at indices 0, 2, 4, and so on.
                    for (int i = 0; i < exportList.Count; i += 2)
                        if (!string.IsNullOrEmpty(exportList[i]))
                            resultList.Add(exportList[i]);

                    // The last entry is also appended when it is non-empty and its name contains
                    // neither "_Left" nor "_Right".
                    if ((!string.IsNullOrEmpty(exportList.Last())) &&
                        !exportList.Last().Contains("_Left") &&
                        !exportList.Last().Contains("_Right"))
                        resultList.Add(exportList.Last());
                    break;
                case ExportType.EvenOnly:
                    if ((exportList == null) || exportList.Count == 0)
                    {
                        return resultList;
                    }
                    // The first entry is put in front under the same name test, then non-empty
                    // entries at indices 1, 3, 5, and so on follow.
                    if ((!string.IsNullOrEmpty(exportList.First())) &&
                        !exportList.First().Contains("_Left") &&
                        !exportList.First().Contains("_Right"))
                        resultList.Add(exportList.First());
                    for (int i = 1; i < exportList.Count; i += 2)
                        if (!string.IsNullOrEmpty(exportList[i]))
                            resultList.Add(exportList[i]);
                    break;
                // Other export types give an empty list.
                default:
                    break;
            }

            return resultList;
        }

        /// <summary>
        /// 处理合成文件
        /// </summary>
        /// <param name="srcPathList"></param>
        /// <param name="srcProPathList"></param>
        private static bool CombineExport(List<string> srcPathList, List<string> srcProPathList, int compressionRate)
        {
            // Set by the window's cancel action and read by the worker loop; it is returned as the
            // result.
            bool isCancel = false;
            //创建一个进度窗口
            string mergeHint = LanguageHelper.CurrentPackage["BEINGMERGED"];

            var currentPage = 0;
            var exportMark = LanguageHelper.CurrentPackage["EXPORTTIPMIDDLEKEY"];
            // Integer division counts pairs, e.g. 7 entries give "3". The window starts at "0",
            // the separator, then the total.
            var allPage = Convert.ToString(srcPathList.Count / 2);
            var pageHint = currentPage.ToString() +
                exportMark +
                allPage;

            var processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
            var messageDialog = processWindowFactory.CreateProcessWindow(mergeHint, null, pageHint, new Action(() =>
            {
                isCancel = true;
            }), true);

            Exception mergeError = null;
            // The task starts before ShowDialog, so the modal dialog blocks this method until the
            // task's finally block closes it.
            Task.Factory.StartNew(() =>
            {
                try
                {
                //循环处理
                for (int i = 0; i < srcPathList.Count; i += 2)
                {
                    // Cancel is checked once per pair, so the merge in progress always finishes.
                    if (isCancel)
                    {
                        break;
                    }
                    currentPage++;
                    // Invoke waits for the dispatcher thread, which owns the window, to show the
                    // new page count.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        processWindowFactory.UpdatePageText(currentPage.ToString() + exportMark + allPage);
                    }));

                    // Each pair gets a new temp path for its merged image.
                    var dstPath = PathHelper.CreateDstTempleImageFilePath(NavigationEnum.Book, string.Empty);

                    // Reads i + 1, so an odd entry count throws here; the catch below records it.
                    ImageProcessHelper.ToolBar_Merge(srcPathList[i], srcPathList[i + 1], dstPath, MergeModeEnum.BookAdjust);

                    // srcProPathList is the caller's resultList. It is filled on the worker thread
                    // while the caller waits in ShowDialog.
                    srcProPathList.Add(dstPath);
                }

                }
                catch (Exception ex)
                {
                    // Stored rather than thrown, since an exception inside the task would not
                    // reach this method.
                    mergeError = ex;
                }
                finally
                {
                    //关闭窗口
                    Application.Current.Dispatcher.BeginInvoke(new Action(messageDialog.Close));
                }
            });

            messageDialog.ShowDialog();

            // ExceptionDispatchInfo rethrows the worker's exception with its original stack trace.
            if (mergeError != null)
                ExceptionDispatchInfo.Capture(mergeError).Throw();

            // True means the user cancelled; merged files made before the cancel stay in the list.
            return isCancel;
        }
    }
}
