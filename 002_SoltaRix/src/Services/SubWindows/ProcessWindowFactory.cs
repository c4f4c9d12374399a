/*
 * Configures progress windows over an owner window and keeps the view model of the latest one, so
 * its text and progress can be changed while work runs. Each Create method builds a ProcessWindow
 * and fetches the progress view model from the locator. It then sets cancel and progress
 * visibility, texts and cancel action, and stores the view model in _currentDialog. It passes
 * owner and window to RegionHelper.SetMaskWithWindow and returns the window for the caller to
 * show. The Update methods only write through the stored view model.
 */
using LanleVel.MVVM.Framework;
using System;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.SubWindows.CustomMessage;
using System.Windows;
using System.Windows.Media.Effects;
using SoltaRix.Helpers;

namespace SoltaRix.Services.SubWindows
{
    public class ProcessWindowFactory : IProcessWindowFactory
    {
        /// <summary>
        /// Set by every Create method to the view model it configured. The Update methods write
        /// through it, so a Create method must have run before any of them is called.
        /// </summary>
        private ProcessWindowViewModel _currentDialog;

        /// <summary>
        /// Progress-only variant: cancel is collapsed, the progress value is reset to 0 and the
        /// page text is cleared. isShowProPos goes straight to IsShowProPos.
        /// </summary>
        public Window CreateOnlyProcessWindow(string showText,Window pWindow,bool isShowProPos)
        {
            ProcessWindow mywin = new ProcessWindow(pWindow);
            ProcessWindowViewModel vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            vm.CancelVisibility = Visibility.Collapsed;
            vm.ProgressVisibility = Visibility.Visible;
            vm.ContentText = showText;
            vm.IsShowProPos = isShowProPos;
            vm.PageContent = string.Empty;
            vm.ProgressValue = 0;
            vm.CancelIsEnabled = true;
            _currentDialog = vm;
            RegionHelper.SetMaskWithWindow(pWindow, mywin);
            return mywin;
        }


        public Window CreateProcessOCRWindow(string showText, Window ownerWindow, string processText, Action cancelAction, bool isIndeterminate,int count)
        {
            Window mywin = new ProcessWindow(ownerWindow);
            ProcessWindowViewModel vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            vm.CancelVisibility = Visibility.Visible;
            // count picks how many page rows show processText. For example, 4 or more shows four,
            // 3 shows three, 2 shows two, and anything below 2, including 0 or a negative number,
            // shows only the first. Rows above count are not collapsed here, so they keep whatever
            // visibility the view model already held.
            if (count >= 4)
            {
                vm.ProgressVisibility = Visibility.Visible;
                vm.PageContent = processText;
                vm.SecondVisible = Visibility.Visible;
                vm.SecondPageContent = processText;
                vm.ThreeVisible = Visibility.Visible;
                vm.ThreePageContent = processText;
                vm.FourVisible = Visibility.Visible;
                vm.FourPageContent = processText;
            }
            else if (count == 3)
            {
                vm.ProgressVisibility = Visibility.Visible;
                vm.PageContent = processText;
                vm.SecondVisible = Visibility.Visible;
                vm.SecondPageContent = processText;
                vm.ThreeVisible = Visibility.Visible;
                vm.ThreePageContent = processText;
            }
            else if (count == 2)
            {
                vm.ProgressVisibility = Visibility.Visible;
                vm.PageContent = processText;
                vm.SecondVisible = Visibility.Visible;
                vm.SecondPageContent = processText;
            }
            else
            {
                vm.ProgressVisibility = Visibility.Visible;
                vm.PageContent = processText;
            }
            vm.Cancel = cancelAction;
            vm.IsShowProPos = isIndeterminate;
            vm.ContentText = showText;
            vm.CancelIsEnabled = true;
            _currentDialog = vm;
            RegionHelper.SetMaskWithWindow(ownerWindow, mywin);
            return mywin;
        }

        /// <summary>
        /// Same as the OCR variant with one page row, but the extra rows are left untouched.
        /// </summary>
        public Window CreateProcessWindow(string showText, Window ownerWindow, string processText, Action cancelAction, bool isIndeterminate)
        {
            Window mywin = new ProcessWindow(ownerWindow);
            ProcessWindowViewModel vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            vm.CancelVisibility = Visibility.Visible;
            vm.ProgressVisibility = Visibility.Visible;
            vm.Cancel = cancelAction;
            vm.IsShowProPos = isIndeterminate;
            vm.ContentText = showText;
            vm.PageContent = processText;
            vm.CancelIsEnabled = true;
            _currentDialog = vm;
            RegionHelper.SetMaskWithWindow(ownerWindow, mywin);
            return mywin;
        }

        public Window CreateProcessWindowNoCancel(string showText, Window ownerWindow, string processText)
        {
            Window mywin = new ProcessWindow(ownerWindow);
            ProcessWindowViewModel vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            vm.CancelVisibility = Visibility.Collapsed;
            // Replaces any Cancel action set earlier on this view model with one that does
            // nothing.
            vm.Cancel = () => { };
            vm.ProgressVisibility = Visibility.Visible;
            // Always true here, where the other variants take the value from the caller.
            vm.IsShowProPos = true;
            vm.ContentText = showText;
            vm.PageContent = processText;
            // The cancel button is hidden here and its action does nothing.
            vm.CancelIsEnabled = true;
            _currentDialog = vm;
            RegionHelper.SetMaskWithWindow(ownerWindow, mywin);
            return mywin;
        }


        /// <summary>
        /// The three Update methods change only the view model of the most recently created window.
        /// </summary>
        public void UpdateContentText(string progress)
        {
            _currentDialog.ContentText = progress;
        }

        public void UpdatePageText(string value)
        {
            _currentDialog.PageContent = value;
        }

        public void UpdaetProcessValue(double processValue)
        {
            _currentDialog.ProgressValue = processValue;
        }
    }
}
