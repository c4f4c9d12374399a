/*
 * Backs an image-sharing window. It shows progress while items are processed, then a QR file path
 * and a share link, and lets the user copy the link or close the window. Progress and completion
 * arrive as events through EventAggregator singletons subscribed in InitializedCommand. Progress
 * handling is posted to the UI dispatcher, but the completion handler sets its properties on
 * whichever thread raised the event. The commands are created in InitializedAttribute, and the
 * title and labels come from the language package.
 */
using SoltaRix.EventHandlers.ShareImage;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Windows;
using System.Windows.Input;
using SoltaRix.EventHandlers.SubWindows;

namespace SoltaRix.ViewModels.SubWindows
{
    public class ShareImageViewModel : BaseViewModel
    {
        public ICommand WinCloseCommand { get; set; }
        public ICommand CopyLinkCommand { get; set; }
        private bool isLoading;//是否正在加载图片和二维码
        public bool IsLoading { get { return isLoading; } set { if (isLoading == value) return; isLoading = value; RaisePropertyChanged("IsLoading"); } }

        private string qrFilePath;
        /// <summary>
        /// A null or empty path is stored but not announced, so a binding keeps showing the
        /// previous QR image until a non-empty path arrives.
        /// </summary>
        public string QrFilePath { get { return qrFilePath; } set { if (qrFilePath == value) return; qrFilePath = value; if (string.IsNullOrEmpty(qrFilePath)) return; RaisePropertyChanged("QrFilePath"); } }

        private string urlLink;
        public string UrlLink { get { return urlLink; } set { if (urlLink == value) return; urlLink = value; RaisePropertyChanged("UrlLink"); } }
        private string loadingText;
        public string LoadingText { get { return loadingText; } set { if (loadingText == value) return; loadingText = value; RaisePropertyChanged("LoadingText"); } }
        /// <summary>
        /// Backing field for CopyText, whose property is declared further down.
        /// </summary>
        private string copyText;

        private double processValue;
        /// <summary>
        /// Percentage from 0 to 100, worked out in ShareImageProStatusEvent.
        /// </summary>
        public double ProcessValue
        {
            get { return processValue; }
            set
            {
                processValue = value;
                RaisePropertyChanged("ProcessValue");
            }

        }
        private string processText;
        public string ProcessText { get { return processText; } set { processText = value; RaisePropertyChanged("ProcessText"); } }

        public string CopyText { get { return copyText; } set { if (copyText == value) return; copyText = value; RaisePropertyChanged("CopyText"); } }
        protected override void InitializedAttribute()
        {
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClose);
            CopyLinkCommand = new DelegateCommand<EventCommandParameter>(CopyLink);
        }

        private void CopyLink(EventCommandParameter obj)
        {
            // Copies whatever UpdateUi last stored. Before the share finishes UrlLink is still
            // null, and Clipboard.SetText throws ArgumentNullException on null.
            Clipboard.SetText(UrlLink);
        }

        protected override void InitializedCommand()
        {
            // Subscriptions go to process-wide aggregator instances, so every raise of these event
            // types reaches this view model.
            EventAggregator<ShareImageEndEventArg>.Instance.Event += UpdateUi;
            EventAggregator<ShareImageProStatusEventArg>.Instance.Event += ShareImageProStatusEvent;
        }

        private void ShareImageProStatusEvent(object arg1, ShareImageProStatusEventArg arg2)
        {
            if (arg2 != null)
            {
                // The event may come from a worker thread, so the bound values are changed
                // asynchronously on the UI dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Casting before dividing avoids integer division: 3 of 12 gives 25, where 3 /
                    // 12 in integers would give 0. A Count of 0 gives NaN or Infinity, not an
                    // exception, because the division is in double.
                    ProcessValue = (double)arg2.ProcessedCount / arg2.Count * 100;
                    ProcessText = arg2.ProcessedCount.ToString() + "/" + arg2.Count.ToString();
                }), null);

            }

        }

        private void UpdateUi(object sender, ShareImageEndEventArg args)
        {
            // Runs on the thread that raised the event. A null UrlLink in the arguments makes Trim
            // throw.
            IsLoading = false;
            QrFilePath = args.QrFilePath;
            UrlLink = args.UrlLink.Trim();

        }

        /// <summary>
        /// Static, so it needs no instance state. Any exception from closing is logged rather than
        /// passed to the caller.
        /// </summary>
        public static void WinClose(EventCommandParameter parameter)
        {
            try
            {
                var win = parameter.Parameter as Window;
                if (win == null) return;
                win.Close();
            }
            catch (Exception err)
            {
                LogHelper.LogError(err);
            }
        }

        protected override void RegisterLanguageHandle()
        {
            var package = LanguageHelper.CurrentModel.Package;
            // Title is inherited from BaseViewModel and is set here alongside the two labels.
            Title = package["Key_ShareImage_Title"];
            LoadingText = package["Key_ShareImage_LoadingText"];
            CopyText = package["Key_ShareImage_Copy"];
        }
    }
}
