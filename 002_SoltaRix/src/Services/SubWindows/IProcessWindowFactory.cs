/*
 * Declares the progress window contract: four Create methods that return a window for an owner and
 * differ in cancel support, page count and indeterminate mode, and three setters that take no
 * window argument.
 */
using System;
using System.Windows;

namespace SoltaRix.Services.SubWindows
{
    /// <summary>
    /// Creates the progress windows and updates the one shown last.
    /// </summary>
    public interface IProcessWindowFactory
    {
        Window CreateOnlyProcessWindow(string showText, Window pWindow, bool isShowProPos);
        Window CreateProcessOCRWindow(string showText, Window ownerWindow, string processText, Action cancelAction, bool isIndeterminate, int count);
        Window CreateProcessWindow(string showText, Window ownerWindow, string processText, Action cancelAction, bool isIndeterminate);
        Window CreateProcessWindowNoCancel(string showText, Window ownerWindow, string processText);
        /// <summary>
        /// These setters take no window, so call a Create method before them.
        /// </summary>
        void UpdateContentText(string progress);
        void UpdatePageText(string value);
        void UpdaetProcessValue(double processValue);
    }
}
