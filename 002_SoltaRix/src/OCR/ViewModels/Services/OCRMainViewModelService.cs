/*
 * Static handlers for the OCR main window: a cursor change that locks the folder list, options and
 * preview tools, a mouse-up that unlocks them, and the close flow. SetMainCursor turns the four
 * enabled flags off for any cursor other than Arrow, and MouseLeftButtonFunc sets Arrow and turns
 * all four back on. Close writes the folder and option settings before closing, while WinClosing
 * asks for confirmation when images are loaded and cancels the close if it is declined.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Helpers;
using SoltaRix.OCR.Views;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.ViewModels.Services
{
    public class OCRMainViewModelService
    {      
        /// <summary>
        /// 设置光标
        /// </summary>
        internal static void SetMainCursor(Cursor cursor)
        {
            ViewModelLocator.OCRMainViewInstance.Cursor = cursor;
            // Passing Arrow leaves the flags as they are; only MouseLeftButtonFunc sets them back
            // to true.
            if (!cursor.Equals(Cursors.Arrow))
            {
                ViewModelLocator.GetInstance().OCRFolderViewModel.ListViewIsEnable = false;
                ViewModelLocator.GetInstance().OptionControlViewModel.OptionIsEnable = false;
                ViewModelLocator.GetInstance().ImagePreviewViewModel.ToolBtnsIsEnable = false;
                ViewModelLocator.GetInstance().ImagePreviewViewModel.DefaultImageEnable = false;
            }
        }

        public static bool CanExcuteWindowCommand(EventCommandParameter parameter)
        {
            return true;
        }

        /// <summary>
        /// 窗口左键弹起事件
        /// </summary>
        public static void MouseLeftButtonFunc(EventCommandParameter param)
        {
            OCRMainView window = param.Parameter as OCRMainView;
            // The window is taken from the command parameter and its DataContext must be the
            // OCRMainViewModel.
            OCRMainViewModel viewModel = window.DataContext as OCRMainViewModel;
            viewModel.IsMouseDown = false;
            ViewModelLocator.OCRMainViewInstance.Cursor = Cursors.Arrow;
            ViewModelLocator.GetInstance().OCRFolderViewModel.ListViewIsEnable = true;
            ViewModelLocator.GetInstance().OptionControlViewModel.OptionIsEnable = true;
            ViewModelLocator.GetInstance().ImagePreviewViewModel.ToolBtnsIsEnable = true;
            ViewModelLocator.GetInstance().ImagePreviewViewModel.DefaultImageEnable = true;
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public static void Close(EventCommandParameter parameter)
        {
            Window window = parameter.Parameter as Window;
            if (window == null) return;
             // Settings are written before window.Close so they are stored even if the close is
             // later cancelled in WinClosing.
             ViewModelLocator.GetInstance().OCRFolderViewModel.WriteLastSetting();
            ViewModelLocator.GetInstance().OptionControlViewModel.WriteLastSetting();
            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.IsOCRModel = false;
            window.Close();          
        }

        public static void WinClosing(EventCommandParameter eventCommandParameter)
        {
            Window window = eventCommandParameter.Parameter as Window;
            if (window == null) return;
            OCRMainViewModel viewModel = window.DataContext as OCRMainViewModel;
            if (viewModel == null) return;
            // Without images, closing goes ahead with no dialog.
            if (!viewModel.IsHaveImage) return;
            CancelEventArgs e = eventCommandParameter.EventArgs as CancelEventArgs;
            if (e == null) return;
            ClearWaringViewModel warningViewModel = ViewModelLocator.GetInstance().ClearWaringViewModel;
            warningViewModel.ConfirmClear = viewModel.ClosingConfirmText;
            // WaringContent is saved and restored around the dialog so the shared view model keeps
            // its earlier text.
            string contextText = warningViewModel.WaringContent;
            ShowDialogHelper.ShowWarningDialog(viewModel.ClosingConfirmContent);
            warningViewModel.WaringContent = contextText;
            // A declined dialog cancels the close, yet IsOCRModel is cleared in both cases.
            if (!BaseWaringViewModel.ConfirmClick)
            {
                e.Cancel = true;
            }
            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.IsOCRModel = false;
        }


    }
}
