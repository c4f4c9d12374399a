/*
 * Toolbar command handlers for the OCR view; several only publish an event through EventAggregator
 * and leave the work to its subscribers, while others change the toolbar view model or open a
 * window first. Rotation sends plus or minus 90 with a temp path from OCRPathHelper, zoom sends a
 * direction flag, and the original-size button switches between two view modes. Rectangle
 * recognition and manual cropping are kept apart: turning one on clears the other before the event
 * goes out.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.OCR.EventHandlers;
using SoltaRix.OCR.ViewModels.SubViewModels;
using SoltaRix.OCR.Views;
using SoltaRix.ViewModels;
using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.ViewModels.Services
{
    public class OCRToolBarViewModelService
    {

        internal static void RectRecogChecked(EventCommandParameter obj)
        {
            OCRToolBarView view = obj.Parameter as OCRToolBarView;
            // The other mode's check box and IsManualCropping are cleared first, so only one
            // selection mode stays on.
            view.ARecongCheckBox.IsChecked = false;
            OCRToolBarViewModel ocrToolBarViewModel = view.DataContext as OCRToolBarViewModel;
            ocrToolBarViewModel.ToolBarParameter.IsManualCropping = false;
            EventAggregator<OCRRectRecogCheckedEventArg>.Instance.Publish(null, new OCRRectRecogCheckedEventArg { IsChecked = true });
        }

        internal static void RectRecogUnChecked(EventCommandParameter obj)
        {
            OCRToolBarView view = obj.Parameter as OCRToolBarView;
            EventAggregator<OCRRectRecogCheckedEventArg>.Instance.Publish(null, new OCRRectRecogCheckedEventArg { IsChecked = false });
        }

        public static void LeftRotate(EventCommandParameter parameter)
        {
            // -90 for left, 90 for right; each rotation gets a fresh temp path as its destination.
            EventAggregator<OCRRotateEventArg>.Instance.Publish(null, new OCRRotateEventArg { Rotate = -90, DestPath = OCRPathHelper.GetTempPath() });
        }

        public static void RightRotate(EventCommandParameter parameter)
        {
            EventAggregator<OCRRotateEventArg>.Instance.Publish(null, new OCRRotateEventArg { Rotate = 90, DestPath = OCRPathHelper.GetTempPath() });
        }

        public static void ZoomOut(EventCommandParameter parameter)
        {
            // ZoomOut sends IsEnlarge true and ZoomIn sends false, so the flag alone tells
            // subscribers the direction.
            EventAggregator<OCRZoomEventArg>.Instance.Publish(null, new OCRZoomEventArg { IsEnlarge = true });
        }

        public static void ZoomIn(EventCommandParameter parameter)
        {
            EventAggregator<OCRZoomEventArg>.Instance.Publish(null, new OCRZoomEventArg { IsEnlarge = false });
        }

        public static void Original(EventCommandParameter parameter)
        {
            UserControl control = parameter.Parameter as UserControl;
            OCRToolBarViewModel viewModel = control.DataContext as OCRToolBarViewModel;
            // FitScreenVisibility doubles as the mode state: Visible switches to Manual and hides
            // the button, Collapsed switches to Original and shows it.
            if (viewModel.FitScreenVisibility == Visibility.Visible)
            {
                viewModel.FitScreenVisibility = Visibility.Collapsed;
                EventAggregator<OCROriginalEventArg>.Instance.Publish(null, new OCROriginalEventArg { ViewMode = ViewMode.Manual });
            }
            else
            {
                viewModel.FitScreenVisibility = Visibility.Visible;
                EventAggregator<OCROriginalEventArg>.Instance.Publish(null, new OCROriginalEventArg { ViewMode = ViewMode.Original });
            }
        }

        public static void WatermarkConfig(EventCommandParameter parameter)
        {
            UserControl control = parameter.Parameter as UserControl;
            OCRToolBarViewModel viewModel = control.DataContext as OCRToolBarViewModel;
            OCRWatermarkSettingsDialog dialog = new OCRWatermarkSettingsDialog();
            OCRWaterMarkSettingViewModel dialogModel = dialog.DataContext as OCRWaterMarkSettingViewModel;
            // A missing watermark settings object is created here, and the dialog model is then
            // given ToolBarParameter's object.
            if (viewModel.ToolBarParameter.Watermark == null)
            {
                viewModel.ToolBarParameter.Watermark = new OCRWatermarkParameterModel();
            }
            viewModel.ToolBarParameter.Watermark.IsEnable = viewModel.ToolBarParameter.Watermark.IsEnable;
            dialogModel.Watermark = viewModel.ToolBarParameter.Watermark;
            // ShowDialog is modal, so this handler returns only after the dialog closes.
            dialog.ShowDialog();
        }


        public static void DetectCustom(EventCommandParameter parameter)
        {
            UserControl control = parameter.Parameter as UserControl;
            OCRToolBarViewModel viewModel = control.DataContext as OCRToolBarViewModel;
            bool isManualCropping = false;
            // Turning manual cropping on also turns rectangle recognition off; the event carries
            // the current IsManualCropping value either way.
            if (viewModel.ToolBarParameter.IsManualCropping)
            {
                viewModel.ToolBarParameter.IsRectRecogChecked = false;
                isManualCropping = true;
            }
            else
            {
                isManualCropping = false;
            }
            EventAggregator<OCRManualCroppingEventArg>.Instance.Publish(null,
                                                                        new OCRManualCroppingEventArg
                                                                        {
                                                                            IsManualCropping = isManualCropping
                                                                        });
        }

        public static void FullScreen(EventCommandParameter parameter)
        {
            // Opened as a modal window owned by the main view, so the call blocks until full
            // screen is closed.
            OCRFullScreenWindow window = new OCRFullScreenWindow();
            window.Owner = ViewModelLocator.MainViewInstance;
            window.ShowDialog();
        }
    }
}
