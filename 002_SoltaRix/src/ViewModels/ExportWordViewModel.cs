/*
 * Collects the chosen new words and, depending on the selected option, their saved translation
 * text, and turns them into indented text lines. It draws those lines onto white A4-proportioned
 * bitmaps saved as temporary PNG files and hands the files to PdfTifCreateHelper to build the PDF
 * at DestPath. Export drives the chain BuildLines, RenderPages, SavePage; RenderPages opens each
 * page's DrawingContext and SavePage closes it. On success the folder panel is told of the new
 * file through the FolderAddItemEventArg event, and in every case the temporary PNGs are deleted
 * and the window closed.
 */
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.Services.VisualizerNavigation;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The new-word export dialog: the words of the new-word book, alone or with their saved
    /// translation (or the translation and its dictionary), are laid out on pages and written
    /// into one PDF (DestPath).
    /// </summary>
    public class ExportWordViewModel : BaseViewModel
    {
        #region member

        /// <summary>
        /// Page size in pixels (the proportions of A4) and its margin.
        /// </summary>
        private const double PageWidth = 1240;
        /// <summary>
        /// With PageMargin the writable area is 1240 - 2*90 = 1060 pixels wide and runs from y = 90
        /// down to 1754 - 90 = 1664, so a page holds at most 1574 pixels of text.
        /// </summary>
        private const double PageHeight = 1754;
        private const double PageMargin = 90;
        private const double FontSize = 28;

        #endregion

        #region attribute

        /// <summary>
        /// Writes the PDF and closes the dialog (the parameter is the window).
        /// </summary>
        public ICommand ExportCommand { get; set; }

        /// <summary>
        /// Closes the dialog (the parameter is the window).
        /// </summary>
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Each word with the text of its saved translation.
        /// </summary>
        public List<KeyValuePair<string, string>> WordValues { get; set; } = new List<KeyValuePair<string, string>>();

        private string destPath;
        /// <summary>
        /// The PDF to write.
        /// </summary>
        public string DestPath
        {
            get { return destPath; }
            set { destPath = value; RaisePropertyChanged("DestPath"); }
        }

        private bool isOnlyWord;
        public bool IsOnlyWord
        {
            get { return isOnlyWord; }
            set { isOnlyWord = value; RaisePropertyChanged("IsOnlyWord"); }
        }

        private bool isWordAndSimpleContent;
        public bool IsWordAndSimpleContent
        {
            get { return isWordAndSimpleContent; }
            set { isWordAndSimpleContent = value; RaisePropertyChanged("IsWordAndSimpleContent"); }
        }

        private bool isWordAndAllContent;
        public bool IsWordAndAllContent
        {
            get { return isWordAndAllContent; }
            set { isWordAndAllContent = value; RaisePropertyChanged("IsWordAndAllContent"); }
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

        private string onlyWordText;
        public string OnlyWordText
        {
            get { return onlyWordText; }
            set { onlyWordText = value; RaisePropertyChanged("OnlyWordText"); }
        }

        private string wordAndSimpleContentText;
        public string WordAndSimpleContentText
        {
            get { return wordAndSimpleContentText; }
            set { wordAndSimpleContentText = value; RaisePropertyChanged("WordAndSimpleContentText"); }
        }

        private string wordAndAllContentText;
        public string WordAndAllContentText
        {
            get { return wordAndAllContentText; }
            set { wordAndAllContentText = value; RaisePropertyChanged("WordAndAllContentText"); }
        }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // Export can run only when there is at least one word and a destination path; Export
            // and Cancel both expect the dialog window as parameter and close nothing when it is
            // not a Window.
            ExportCommand = new DelegateCommand<object>(Export, obj => WordValues.Count > 0 && !string.IsNullOrEmpty(DestPath));
            CancelCommand = new DelegateCommand<object>(obj => (obj as Window)?.Close());
        }

        protected override void RegisterLanguageHandle()
        {
            ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            CancelText = LanguageHelper.CurrentPackage["Key_Cancel"];
            OnlyWordText = LanguageHelper.CurrentPackage["Key_ExportWord_OnlyWord"];
            WordAndSimpleContentText = LanguageHelper.CurrentPackage["Key_ExportWord_WordAndSimpleContent"];
            WordAndAllContentText = LanguageHelper.CurrentPackage["Key_ExportWord_WordAndAllContent"];
        }

        /// <summary>
        /// Lays the words out on pages, writes the pages as the PDF and shows it in the folder.
        /// </summary>
        private void Export(object obj)
        {
            // Starts as an empty list so the finally block can walk it even when BuildLines or
            // RenderPages throws before any page exists.
            List<string> pages = new List<string>();
            try
            {
                pages = RenderPages(BuildLines());
                // When the helper reports failure a warning is shown instead of announcing the
                // file; exceptions go to the catch, which only logs them.
                if (PdfTifCreateHelper.PDF_Image_Create(pages, DestPath, 75))
                {
                    // The finished PDF is published as a folder item; FolderViewModel subscribes
                    // FolderViewModelService.FolderAddNewItem to this event, which is how the new
                    // file reaches the folder list.
                    FolderAddItemEventArg addItem = new FolderAddItemEventArg(null);
                    addItem.InitalizationWhenExistFile(DestPath, false);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, addItem);
                    LogHelper.LogInfo("new words exported to " + DestPath);
                }
                else
                {
                    ShowDialogHelper.ShowWarnMessage();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // The PNGs are intermediate files only and are removed whether or not the PDF was
                // written.
                foreach (string page in pages)
                {
                    if (File.Exists(page))
                        File.Delete(page);
                }
            }
            (obj as Window)?.Close();
        }

        /// <summary>
        /// The lines of the document: each word, then its saved translation reply as chosen (the
        /// translation alone, or with the dictionary sections), then an empty line.
        /// </summary>
        private List<string> BuildLines()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> word in WordValues)
            {
                lines.Add(word.Key);
                string content = string.Empty;
                // Only the two content options produce text; with IsOnlyWord, or with no option
                // set, content stays empty and the word is followed by just the blank separator
                // line.
                if (IsWordAndSimpleContent)
                    content = BaiduTranslateSvc.GetSimpleContentByJson(word.Value);
                else if (IsWordAndAllContent)
                    content = BaiduTranslateSvc.GetAllContentByJson(word.Value);
                // Each non-empty content line is trimmed and indented by four spaces, and both
                // CRLF and LF endings split; for example content "n. fruit\r\nv. pick" after
                // "apple" gives "apple", "    n. fruit", "    v. pick", "".
                lines.AddRange(content.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).Select(l => "    " + l.Trim()));
                lines.Add(string.Empty);
            }
            return lines;
        }

        /// <summary>
        /// Draws the lines (wrapped to the page width) onto as many pages as they need; each page is
        /// a temporary PNG.
        /// </summary>
        private static List<string> RenderPages(List<string> lines)
        {
            List<string> pages = new List<string>();
            Typeface typeface = new Typeface("Arial");
            double pixelsPerDip = 1.0;
            DrawingVisual visual = null;
            DrawingContext context = null;
            double y = PageMargin;
            foreach (string line in lines)
            {
                // An empty separator line is formatted as a single space so it still moves y down
                // by a line; MaxTextWidth makes long lines wrap at 1060 pixels, and Height then
                // covers all wrapped rows.
                FormattedText text = new FormattedText(line.Length == 0 ? " " : line, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                    typeface, FontSize, Brushes.Black, pixelsPerDip)
                {
                    MaxTextWidth = PageWidth - 2 * PageMargin
                };
                if (context == null || y + text.Height > PageHeight - PageMargin)
                {
                    if (context != null)
                        pages.Add(SavePage(visual, context));
                    visual = new DrawingVisual();
                    context = visual.RenderOpen();
                    context.DrawRectangle(Brushes.White, null, new Rect(0, 0, PageWidth, PageHeight));
                    y = PageMargin;
                }
                context.DrawText(text, new Point(PageMargin, y));
                y += text.Height;
            }
            // Saves the last, partly filled page; with no lines at all no page is made and the
            // helper gets an empty list.
            if (context != null)
                pages.Add(SavePage(visual, context));
            return pages;
        }

        private static string SavePage(DrawingVisual visual, DrawingContext context)
        {
            // The context must be closed before rendering, since WPF commits the drawing to the
            // visual only on Close; the 96 dpi bitmap makes one device-independent unit one pixel,
            // matching pixelsPerDip = 1.0. The caller owns and deletes the returned file.
            context.Close();
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)PageWidth, (int)PageHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            // A fresh GUID name in the temp folder keeps pages from this and other exports from
            // overwriting each other.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".png");
            using (FileStream stream = File.Create(path))
            {
                encoder.Save(stream);
            }
            return path;
        }

        #endregion
    }
}
