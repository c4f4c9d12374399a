using LanleVel.Log;
using SoltaRix.Services;
using SoltaRix.ViewModels;
using SoltaRix.Views.SubWindows.CustomMessage;
using System;
using System.Windows;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// The program's message windows. Each one opens on the UI thread, whatever thread asks for
    /// it. The warnings close by themselves; ShowWarningDialog and ShowRecTempWarn ask the user to
    /// confirm and leave the answer in BaseWaringViewModel.ConfirmClick.
    /// </summary>
    public static class ShowDialogHelper
    {
        #region Auto-closing messages

        /// <summary>
        /// Shows a message that closes by itself: its kind, its title and its text. Returns what
        /// the window answered when it closed.
        /// </summary>
        public static bool? ShowAutoCloseWindow(string warnType, string warnTitle, string warnInfo)
        {
            bool? result = null;
            ApplicationHelper.Invoke(() =>
            {
                try
                {
                    IAutoCloseDialogFactory factory = ViewModelLocator.GetInstance().IAutoCloseFactory;
                    result = factory.CreateAutoCloseWindow(warnType, warnTitle, warnInfo).ShowDialog();
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });
            return result;
        }

        /// <summary>
        /// The prefix is too long or holds a character a file name cannot.
        /// </summary>
        public static void ShowValidWarn()
        {
            ShowWarning("Key_PrefixInvalidTip");
        }

        /// <summary>
        /// The new file name changes the extension, is too long or holds a forbidden character.
        /// </summary>
        public static void ShowFileNameWarn()
        {
            ShowWarning("Key_FileNameInvalidTip");
        }

        /// <summary>
        /// The files are still being processed and cannot be used yet.
        /// </summary>
        public static void ShowHotKeyWarn()
        {
            ShowWarning("Key_FileProcessingTip");
        }

        /// <summary>
        /// These files are open in another program and were not deleted.
        /// </summary>
        public static void ShowDeleteWarn(string fileNames)
        {
            ShowWarning("Key_DeleteFileOccupiedTip", fileNames);
        }

        /// <summary>
        /// The workbook is open in another program and cannot be written.
        /// </summary>
        public static void ShowExcelOpenWarn(string excelName)
        {
            ShowWarning("Key_ExcelOpenTip", excelName);
        }

        /// <summary>
        /// Nothing was recognised in the capture.
        /// </summary>
        public static void ShowWarnMessage()
        {
            ShowWarning("IDCARDFAILURETIPKEY");
        }

        #endregion Auto-closing messages

        #region Confirmations

        /// <summary>
        /// Asks the user to confirm content in the warning window.
        /// </summary>
        public static void ShowWarningDialog(string content)
        {
            ApplicationHelper.Invoke(() =>
            {
                try
                {
                    ClearWaringViewModel vm = ViewModelLocator.GetInstance().ClearWaringViewModel;
                    vm.WaringContent = content;
                    WarningDialog dialog = new WarningDialog();
                    dialog.DataContext = vm;
                    Window owner = ViewModelLocator.MainViewInstance;
                    if (owner != null && owner.IsLoaded)
                    {
                        dialog.Owner = owner;
                        dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    }
                    dialog.ShowDialog();
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });
        }

        /// <summary>
        /// Asks whether the pages left from the last run are to be recovered.
        /// </summary>
        public static void ShowRecTempWarn()
        {
            ClearWaringViewModel vm = ViewModelLocator.GetInstance().ClearWaringViewModel;
            string content = vm.WaringContent;
            ShowWarningDialog(LanguageSetHelper.GetLanguage("Key_TempFile_Recover"));
            vm.WaringContent = content;
        }

        #endregion Confirmations

        #region Private

        private static void ShowWarning(string key, string detail = null)
        {
            string text = LanguageSetHelper.GetLanguage(key);
            if (!string.IsNullOrEmpty(detail))
                text = text + Environment.NewLine + detail;
            ShowAutoCloseWindow(string.Empty, LanguageSetHelper.GetLanguage("CLEARWARINGKEY"), text);
        }

        #endregion Private
    }
}
