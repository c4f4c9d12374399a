/*
 * Carries the choice made in the book export dialog. When a BookExportEventArg is published, the
 * handler copies its export type and output option into the bound properties. Export then
 * publishes the current ExportType as a BookExportTypeEventArg and closes the window given as the
 * command parameter. The subscription is added in InitializedCommand and removed in WinClose, so a
 * closed dialog stops receiving openings.
 */
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.EventHandlers;
using SoltaRix.Models.Navigation;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.SubWindows
{
    /// <summary>
    /// View model of the book export dialog: it takes the page's export type when the dialog opens
    /// (BookExportEventArg) and hands the chosen one to the book page (BookExportTypeEventArg).
    /// </summary>
    public class BookExportViewModel : BaseViewModel
    {
        #region Properties
        private ExportType exportType;
        public ExportType ExportType
        {
            get { return exportType; }
            set { exportType = value; RaisePropertyChanged("ExportType"); }
        }

        private OutputFormatOptionModel outputOption;
        public OutputFormatOptionModel OutputOption
        {
            get { return outputOption; }
            set { outputOption = value; RaisePropertyChanged("OutputOption"); }
        }

        private string exportText;
        public string ExportText
        {
            get { return exportText; }
            set { exportText = value; RaisePropertyChanged("ExportText"); }
        }

        private string cancelText;
        public string CancelText
        {
            get { return cancelText; }
            set { cancelText = value; RaisePropertyChanged("CancelText"); }
        }

        public ICommand ExportCommand { get; set; }

        public ICommand WinCloseCommand { get; set; }
        #endregion

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            ExportCommand = new DelegateCommand<EventCommandParameter>(Export);
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClose);
            // This subscription pairs with the removal in WinClose. Without that removal, every
            // dialog instance would keep taking later openings.
            EventAggregator<BookExportEventArg>.Instance.Event += BookExportOpened;
        }

        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> package = LanguageHelper.CurrentPackage;
            ExportText = package["Key_ExportSetting_Export"];
            CancelText = package["Key_Cancel"];
        }

        /// <summary>
        /// Copies the page's current values so the dialog opens showing them. Neither value is
        /// checked.
        /// </summary>
        private void BookExportOpened(object sender, BookExportEventArg e)
        {
            ExportType = e.ExportType;
            OutputOption = e.OutputOption;
        }

        /// <summary>
        /// Hands the chosen export type to the book page, which exports, and closes the dialog.
        /// </summary>
        private void Export(EventCommandParameter parameter)
        {
            // The type sent is whatever ExportType holds at the moment, whether it came from the
            // opening event or from a later binding change.
            EventAggregator<BookExportTypeEventArg>.Instance.Publish(this, new BookExportTypeEventArg { ExportType = ExportType });
            WinClose(parameter);
        }

        private void WinClose(EventCommandParameter parameter)
        {
            // The handler is removed before the close step. If the parameter is null or not a
            // Window, nothing is closed, but the handler is still removed.
            EventAggregator<BookExportEventArg>.Instance.Event -= BookExportOpened;
            (parameter?.Parameter as Window)?.Close();
        }
    }
}
