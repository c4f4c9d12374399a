/*
 * Keeps a list of saved words for the translator in an XML file under the current folder, and
 * binds that list to the view. Words arrive through the AddToWordTxtEvent aggregator event. They
 * are added to NewWordList at once, then written on a background task into the XML file, along
 * with a .dat file that holds the translation JSON. Selecting, exporting or deleting a word looks
 * it up in the XML to find that .dat path; selection then opens a FigTransWin with the stored
 * result. Loaded has to run first, because CreateBaseDirectory sets MyWordDirectory and
 * DetailDirectory, and every later file path is built from them. The flags isLoaded, isSelecting
 * and isDeleting and the cached xmlDoc are shared between UI handlers and background tasks.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers.Translator;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.SubWindows;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.Views;
using SoltaRix.Views.NavigationBar;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;

using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// View model for the saved-word panel. The list it shows always mirrors one XML file, named by
    /// NewWordTxtName, inside MyWordDirectory.
    /// </summary>
    public class NewWordViewModel : BaseViewModel
    {
        #region 字段

        /// <summary>
        /// Backing field for IsHide. HideToleftClick sets it to true and PopToRightClick sets it to
        /// false.
        /// </summary>
        private bool isHide = false;
        /// <summary>
        /// Base name of the word file without the .xml extension. Every file operation combines it
        /// with MyWordDirectory, so with an empty name the path becomes just ".xml" in that folder.
        /// </summary>
        private string newWordTxtName;
        private ObservableCollection<TranslatorWordModel> newWordList = new ObservableCollection<TranslatorWordModel>();
        private TranslatorWordModel currentWord;
        private string newWordNameText;
        /// <summary>
        /// CreateBaseDirectory sets this and the two directories below it. They stay null until
        /// Loaded has run, so any path built before then is invalid.
        /// </summary>
        private string TranslatorDirectory;
        private string MyWordDirectory;
        private string DetailDirectory;

        /// <summary>
        /// Created by CreateBaseDirectory as the SelectPath folder under the Translator directory.
        /// </summary>
        public string SelectPathDirectory;

        /// <summary>
        /// The file layout is a NewWords root with one Word element per entry. Each Word holds
        /// WordValue first and TransPath last, and all lookups read them through FirstChild and
        /// LastChild, so this child order has to be kept.
        /// </summary>
        private const string xmlRootName = "NewWords";
        private const string xmlFirstSSubNodeName = "Word";
        private const string xmlWordValueNodeName = "WordValue";
        private const string xmlTransPathNodeName = "TransPath";
        /// <summary>
        /// 10485760 = 10 * 1024 * 1024 bytes. AddToNewWord compares the file length against this
        /// and moves the full file to a numbered name once it is reached.
        /// </summary>
        private const long maxXmlLength = 10485760;  //max size 10M

        /// <summary>
        /// Tells whether xmlDoc already holds the current word file. AddToNewWord clears it after
        /// every add and LoadXml on every file switch, so the next lookup reloads the file instead
        /// of reading a stale cached copy.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Set while a background read or delete of the word file is running. Export, DeleteWord
        /// and WordSelectionChanged skip their file work while it is true.
        /// </summary>
        private bool isSelecting;
        /// <summary>
        /// DeleteWord sets this just before it moves CurrentWord, so the selection change that
        /// follows returns early and does not open a translation window.
        /// </summary>
        private bool isDeleting;
        /// <summary>
        /// Cached copy of the word file, shared by Export and WordSelectionChanged. It is reloaded
        /// from disk whenever isLoaded is false.
        /// </summary>
        private XmlDataDocument xmlDoc = new XmlDataDocument();

        /// <summary>
        /// Remembers the export option chosen last time, so the next export dialog opens with that
        /// option preselected.
        /// </summary>
        private ExportWordEnum exportWordEnum = ExportWordEnum.OnlyWord;
        #endregion

        #region 属性
        public bool IsHide
        {
            get => isHide;
            set
            {
                isHide = value;
                RaisePropertyChanged("IsHide");
            }
        }

        /// <summary>
        /// Bound to the file-name text box. Changing the name by itself does not reload anything;
        /// the reload happens in WordNameFocusableChanged when the box loses focus.
        /// </summary>
        public string NewWordTxtName
        {
            get => newWordTxtName;
            set
            {
                newWordTxtName = value;
                RaisePropertyChanged("NewWordTxtName");
            }
        }
        public ObservableCollection<TranslatorWordModel> NewWordList
        {
            get => newWordList;
            set
            {
                newWordList = value;
                RaisePropertyChanged("NewWordList");
            }
        }
        /// <summary>
        /// LoadXml and AddToNewWord set this to the last item in the list, and DeleteWord moves it
        /// to a neighbour of the removed item.
        /// </summary>
        public TranslatorWordModel CurrentWord
        {
            get => currentWord;
            set
            {
                currentWord = value;
                RaisePropertyChanged("CurrentWord");
            }
        }
        /// <summary>
        /// Localized label text, filled in by RegisterLanguageHandle.
        /// </summary>
        public string NewWordNameText
        {
            get => newWordNameText;
            set
            {
                newWordNameText = value;
                RaisePropertyChanged("NewWordNameText");
            }
        }

        public ICommand WordSelectionChangedCommand { get; set; }
        public ICommand HideToleftCommand { get; set; }
        public ICommand PopToRightCommand { get; set; }
        public ICommand WordNameFocusableChangedCommand { get; set; }
        public ICommand LoadedCommand { get; set; }
        public ICommand EditXmlNameCommand { get; set; }
        public ICommand DeleteWordCommand { get; set; }
        public ICommand SelectWordNameCommand { get; set; }
        public ICommand ExportCommand { get; set; }
        #endregion

        #region Override
        protected override void InitializedAttribute()
        {

        }

        /// <summary>
        /// Binds each command to its handler and subscribes to the add-word event. The subscription
        /// is the only route shown by which new words reach AddToNewWord.
        /// </summary>
        protected override void InitializedCommand()
        {
            HideToleftCommand = new DelegateCommand<object>(HideToleftClick);
            PopToRightCommand = new DelegateCommand<object>(PopToRightClick);
            WordNameFocusableChangedCommand = new DelegateCommand<EventCommandParameter>(WordNameFocusableChanged);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            WordSelectionChangedCommand = new DelegateCommand<EventCommandParameter>(WordSelectionChanged);
            EditXmlNameCommand = new DelegateCommand<object>(EditXmlName);
            SelectWordNameCommand = new DelegateCommand<object>(SelectWordName);
            ExportCommand = new DelegateCommand<object>(Export);
            DeleteWordCommand = new DelegateCommand<object>(DeleteWord);
            EventAggregator<AddToWordTxtEventArg>.Instance.Event += AddToWordTxtEvent;
        }

        /// <summary>
        /// Reads the label from the active language package, keyed by a resource key.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            NewWordNameText = LanguageHelper.CurrentPackage["Key_Translator_NewWordNameText"];
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// Ignores a null event argument. Otherwise it passes the source text, the parsed response
        /// and the raw JSON straight to AddToNewWord.
        /// </summary>
        private void AddToWordTxtEvent(object sender, AddToWordTxtEventArg e)
        {
            if (e == null)
                return;

            AddToNewWord(e.SrcContent, e.TransModel,e.JsonContent);
        }
        #endregion






        /// <summary>
        /// Pairs every listed word with the contents of its stored .dat file and passes the pairs
        /// to ExportWordViewModel. It also computes the destination PDF path, then shows the export
        /// dialog modally and records which option the user left selected.
        /// </summary>
        private void Export(object e)
        {
            //导出
            if (NewWordList.Count <= 0)
            {
                // With an empty list there is nothing to export, so a warning is shown and no
                // dialog opens.
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "No new words can be export!");
                return;
            }

            ExportWordViewModel vm = new ExportWordViewModel();

            //尽量在导出前避免文件被占用
            string myWordFilePath = Path.Combine(MyWordDirectory, NewWordTxtName + ".xml");

            #region 关闭机器翻译弹窗

            // Closes any open translation pop-ups owned by the main window before the stored files
            // are read.
            Window window2 = Application.Current.MainWindow;

            foreach (Window item in window2.OwnedWindows)
            {
                if (item is FigTransWin)
                    item.Close();
            }

            #endregion

            // The contents are gathered only when no other file read is running and the word file
            // exists. Otherwise the dialog still opens, but WordValues stays empty.
            if (!isSelecting && File.Exists(myWordFilePath))
            {
                try
                {
                    vm.WordValues.Clear();
                    // The loop runs over a snapshot copy of the list, so changes to NewWordList on
                    // the UI thread do not affect it.
                    foreach (var itemWord in NewWordList.ToList())
                    {
                        isSelecting = true;
                        {
                            // The cached document is reused unless an add or a file switch has
                            // cleared isLoaded since it was last loaded.
                            if (!isLoaded)
                            {

                                xmlDoc = new XmlDataDocument();
                                xmlDoc.XmlResolver = null;
                                xmlDoc.Load(myWordFilePath);
                                isLoaded = true;
                            }
                            XmlNode root = xmlDoc.SelectSingleNode(xmlRootName);
                            foreach (XmlNode node in root.ChildNodes)
                            {
                                var firstChildNode = node.FirstChild;
                                // Matching trims spaces and ignores case. For example, a stored "
                                // Apple" matches the list entry "apple". Every matching node adds
                                // one pair, so duplicate nodes give duplicate pairs.
                                if (firstChildNode.InnerText.Trim(' ').ToLower() == itemWord.Word.Trim(' ').ToLower())
                                {
                                    string path = node.LastChild.InnerText;
                                    // Reads the .dat file named in TransPath, the node's last
                                    // child. If any read fails, the catch below ends the whole
                                    // export without opening the dialog.
                                    vm.WordValues.Add(new KeyValuePair<string, string>(itemWord.Word.Trim(' '), File.ReadAllText(path, System.Text.Encoding.UTF8)));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs only the stack trace and clears the busy flag before returning.
                    LogHelper.LogError("select new word error:" + ex.StackTrace);
                    isSelecting = false;
                    return;
                }
            }

            isSelecting = false;
            var translatorParameter = ViewModelLocator.GetInstance().TranslatorViewModel.TranslatorParameterModel;

            var curTranslatorViewModel = ViewModelLocator.GetInstance().TranslatorViewModel;
            // When files are named by number, the translator's current file number is handed to
            // PathHelper before the final path is computed.
            if (translatorParameter.NameFormat.NameFormatMode == NameFormatEnum.Number)
            {
                //文件名称格式设置 ，默认格式
                PathHelper.SetFileNo(translatorParameter.FileNameFormatNo);
            }

            // Builds the destination from the translator's prefix, naming mode and current folder,
            // with PDF as the output format.
            vm.DestPath = PathHelper.GetFinalFilePath(new ServiceModel()
            {
                OutputInfo = new ServiceOutputImageModel()
                {
                    Prefix = translatorParameter.Prefix,
                    NameFormat = translatorParameter.NameFormat.NameFormatMode,
                    OutputFormat = OutputFormatEnum.PDF
                },
                CurrentNavigationFolderPath = curTranslatorViewModel.FolderParameter.CurrentFolderPath,
            }, translatorParameter.NameFormat.NameFormatMode == NameFormatEnum.Number, false);

            // Preselects the option chosen last time in the dialog's view model.
            switch (exportWordEnum)
            {
                case ExportWordEnum.OnlyWord:
                    vm.IsOnlyWord = true;
                    break;
                case ExportWordEnum.WordAndSimpleContent:
                    vm.IsWordAndSimpleContent = true;
                    break;
                case ExportWordEnum.WordAndAllContent:
                    vm.IsWordAndAllContent = true;
                    break;
            }

            ExportNewWordDialog dialog = new ExportNewWordDialog();
            dialog.DataContext = vm;
            // ShowDialog blocks until the dialog closes, so the code below reads the user's final
            // choice.
            dialog.ShowDialog();

            //保存上次选择
            if (vm.IsOnlyWord)
            {
                exportWordEnum = ExportWordEnum.OnlyWord;
            }
            else if (vm.IsWordAndSimpleContent)
            {
                exportWordEnum = ExportWordEnum.WordAndSimpleContent;
            }
            else
            {
                exportWordEnum = ExportWordEnum.WordAndAllContent;
            }
        }

        /// <summary>
        /// Lets the user pick an existing word file and switches the panel to it. The list is
        /// replaced with that file's words, and the name and folder are taken from the picked path.
        /// </summary>
        private void SelectWordName(object e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.InitialDirectory = MyWordDirectory;
            dialog.Title = "please select import xml file";
            dialog.Filter = "All files (*.*)| *.xml";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (dialog.FileNames != null && dialog.FileNames.Count() > 0)
                {
                    // Several files can be selected, but only the first one is used.
                    string myWordFilePath = dialog.FileNames.FirstOrDefault();
                    if (NewWordList != null && NewWordList.Count > 0)
                    {
                        NewWordList.Clear();
                    }
                    // LoadXml receives the full path, so it reads the chosen file. MyWordDirectory
                    // is updated afterwards so that later adds, deletes and lookups also target
                    // the chosen file's folder.
                    LoadXml(myWordFilePath, null);
                    NewWordTxtName = Path.GetFileNameWithoutExtension(myWordFilePath);
                    MyWordDirectory = Path.GetDirectoryName(myWordFilePath);
                }
            }
        }

        /// <summary>
        /// Removes every Word node whose value matches the given text, ignoring case and
        /// surrounding spaces, and saves the file on a background task. After a successful save it
        /// removes the same word from the list on the UI thread.
        /// </summary>
        public void DeleteWord(object e)
        {
            if (e == null)
                return;

            #region 关闭机器翻译弹窗

            Window window2 = Application.Current.MainWindow;

            foreach (Window item in window2.OwnedWindows)
            {
                if (item is FigTransWin)
                    item.Close();
            }

            #endregion

            // The command parameter is the word text, taken through ToString.
            var scontent = e.ToString();
            var myWordFilePath = Path.Combine(MyWordDirectory, NewWordTxtName + ".xml");
            if (!isSelecting && File.Exists(myWordFilePath))
            {
                Task.Factory
                    .StartNew(() =>
                    {
                        try
                        {
                            isSelecting = true;
                            // Uses its own freshly loaded document, not the shared cached xmlDoc.
                            XmlDataDocument xmlDoc = new XmlDataDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.Load(myWordFilePath);
                            XmlNode root = xmlDoc.SelectSingleNode(xmlRootName);
                            for (int i = 0; i < root.ChildNodes.Count; i++)
                            {
                                var firstChildNode = root.ChildNodes[i].FirstChild;
                                if (firstChildNode.InnerText.Trim(' ').ToLower() == scontent.Trim(' ').ToLower())
                                {
                                    root.RemoveChild(root.ChildNodes[i]);
                                }
                            }
                            // The file is saved even if no node matched; in that case it is
                            // rewritten unchanged.
                            xmlDoc.Save(myWordFilePath);
                            return true;
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError("delete new word error:" + ex.StackTrace);
                            return false;
                        }
                    }).ContinueWith(r =>
                    {
                        if (r.Result)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                //总是从小到大
                                for (int i = 0; i < NewWordList.Count; i++)
                                {
                                    if (NewWordList[i].Word.Trim(' ').ToLower() == scontent.Trim(' ').ToLower())
                                    {
                                        isDeleting = true;
                                        // Picks the next selection. If the removed word was last,
                                        // the previous one is selected; otherwise the item that
                                        // moved up into the same index is. For example, deleting b
                                        // from [a, b, c] selects c, and deleting c selects b. When
                                        // the only item is deleted, CurrentWord is left as it was.
                                        if (i == NewWordList.Count - 1)
                                        {
                                            NewWordList.RemoveAt(i);
                                            if (i > 0)
                                            {
                                                CurrentWord = NewWordList[i - 1];
                                            }
                                        }
                                        else
                                        {
                                            NewWordList.RemoveAt(i);
                                            CurrentWord = NewWordList[i];
                                        }
                                    }
                                }
                                isSelecting = false;
                            }));
                        }
                        else
                        {
                            // When the delete fails, the list is not touched, a warning is shown
                            // and the busy flag is cleared.
                            ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "delete failded!");
                            isSelecting = false;
                        }
                    });
            }
        }

        /// <summary>
        /// Moves keyboard focus to the name text box passed as the parameter. That focus change is
        /// what WordNameFocusableChanged reacts to.
        /// </summary>
        private void EditXmlName(object e)
        {
            TextBox textBox = e as TextBox;
            textBox.Focus();
        }

        /// <summary>
        /// Marks only CurrentWord as selected and scrolls it into view. When the user clicked the
        /// word, it also looks up the stored translation and shows it in a new FigTransWin.
        /// </summary>
        private void WordSelectionChanged(EventCommandParameter parameter)
        {
            if (CurrentWord == null)
                return;

            var listView = parameter.Parameter as ListView;
            foreach (var item in NewWordList)
            {
                item.IsSelected = false;
            }
            CurrentWord.IsSelected = true;
            listView.ScrollIntoView(CurrentWord);

            // A selection change caused by DeleteWord stops here, after the highlight update, and
            // opens no window.
            if (isDeleting)
            {
                isDeleting = false;
                return;
            }

            var myWordFilePath = Path.Combine(MyWordDirectory, NewWordTxtName + ".xml");

            #region 关闭机器翻译弹窗

            Window window2 = Application.Current.MainWindow;

            foreach (Window item in window2.OwnedWindows)
            {
                if (item is FigTransWin)
                    item.Close();
            }

            #endregion

            // Only a change made while the mouse is over the list opens a window. Selections set
            // in code, such as by LoadXml or AddToNewWord, therefore open nothing.
            if (listView.IsMouseOver)   //点击事件才触发这个流程
            {
                if (!isSelecting && File.Exists(myWordFilePath))
                {
                    // The word is copied before the task starts, so the background work does not
                    // read CurrentWord later.
                    var scontent = CurrentWord.Word;
                    string dataPath = string.Empty;

                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // The shared document is loaded and searched under a lock taken on the
                            // document object.
                            lock (xmlDoc)
                            {
                                isSelecting = true;
                                if (!isLoaded)
                                {
                                    xmlDoc = new XmlDataDocument();
                                    xmlDoc.XmlResolver = null;
                                    xmlDoc.Load(myWordFilePath);
                                    isLoaded = true;
                                }
                                XmlNode root = xmlDoc.SelectSingleNode(xmlRootName);
                                foreach (XmlNode node in root.ChildNodes)
                                {
                                    var firstChildNode = node.FirstChild;
                                    if (firstChildNode.InnerText.Trim(' ').ToLower() == scontent.Trim(' ').ToLower())
                                    {
                                        // If several nodes match, the last match's path is the one
                                        // kept.
                                        dataPath = node.LastChild.InnerText;
                                    }
                                }
                            }
                            return true;
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError("select new word error:" + ex.StackTrace);
                            return false;
                        }
                    }).ContinueWith(r =>
                    {
                        // This continuation runs on a pool thread. The .dat file is read and
                        // parsed here, and only the window creation is sent to the dispatcher.
                        isSelecting = false;

                        // No window opens when the lookup failed or no node matched, because
                        // dataPath is then still empty.
                        if (r.Result && !string.IsNullOrEmpty(dataPath))
                        {
                            var content = File.ReadAllText(dataPath, System.Text.Encoding.UTF8);

                            TransResp resModel = JsonConvert.DeserializeObject<TransResp>(content);
                            if(resModel != null && resModel.trans_result != null)
                            { 
                                // Only the first translation result's dst text is passed to the
                                // window; the full response goes along as well.
                                var dContent = resModel.trans_result.FirstOrDefault().dst;

                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    FigTransWin transWin = new FigTransWin();
                                    FigTransViewModel vm = new FigTransViewModel();
                                    transWin.DataContext = vm;
                                    transWin.Owner = Application.Current.MainWindow;
                                    // Fills the pop-up with the source word, the translated text
                                    // and the full response before the window is shown.
                                    vm.ShowResult(scontent, dContent, resModel, false);
                                    transWin.Show();
                                }));
                            }
                        }
                    });
                }

            }
        }

        /// <summary>
        /// Runs when the view loads. It restores the last used file name, creates the folder tree
        /// under the translator's current folder and fills the list from that file.
        /// </summary>
        private void Loaded(EventCommandParameter parameter)
        {
            var newWordView = parameter.Parameter as NewWordView;
            if (newWordView == null)
                return;

            //加载上次选择
            NewWordTxtName = LastSettingHelper.ReadValue<string>("Translator_NewWordTxtName");
            if (!string.IsNullOrEmpty(NewWordTxtName))
            {
                // A non-empty restored name gets the BookEditTTS brush from application resources,
                // the same brush used when the box is not focused.
                newWordView.WordNameTextBox.Foreground = (SolidColorBrush)Application.Current.Resources["BookEditTTS"];
            }

            var tvModel = ViewModelLocator.GetInstance().TranslatorViewModel;
            if (tvModel != null)
            {
                // Has to run before the path below is built, because it sets MyWordDirectory.
                CreateBaseDirectory(tvModel.FolderParameter.CurrentFolderPath);
                var myWordFilePath = Path.Combine(MyWordDirectory, NewWordTxtName + ".xml");
                LoadXml(myWordFilePath, null);
            }
        }

        /// <summary>
        /// Reads the word values from the given file on a background task and appends them to
        /// NewWordList on the UI thread, then selects the last word. The callback runs after the
        /// words are added, or at once when the file does not exist. The list is not cleared here;
        /// callers clear it beforehand.
        /// </summary>
        public void LoadXml(string myWordFilePath, Action action)
        {
            List<string> words = new List<string>();
            // Clears the cache flag, so the next lookup through the shared xmlDoc reloads the
            // file.
            isLoaded = false;
            if (File.Exists(myWordFilePath))
            {
                Task.Factory.StartNew(() =>
                {
                    // A separate local document, so this read does not disturb the shared cached
                    // xmlDoc.
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(myWordFilePath);
                    XmlNode root = xmlDoc.SelectSingleNode(xmlRootName);
                    foreach (XmlNode node in root.ChildNodes)
                    {
                        var firstChildNode = node.FirstChild;
                        // Takes the first child of each Word element, which is WordValue in files
                        // written by AddToNewWord.
                        words.Add(firstChildNode.InnerText);
                    }
                    // After reading, the loaded document is saved back to the same path.
                    xmlDoc.Save(myWordFilePath);
                }).ContinueWith(r =>
                {
                    if (words != null && words.Count > 0)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            foreach (var item in words)
                            {
                                NewWordList.Add((new TranslatorWordModel()
                                {
                                    Word = item
                                }));
                            }
                            CurrentWord = NewWordList.LastOrDefault();
                            action?.Invoke();
                        }));
                    }
                });
            }
            else
            {
                action?.Invoke();
            }
        }

        /// <summary>
        /// Finds a free archive name next to the word file by trying name_1.xml up to name_999.xml
        /// in order. For example, with Words_1.xml already present, it returns Words_2.xml. When
        /// all 999 names are taken, it returns an empty string.
        /// </summary>
        private string ReNameXml()
        {
            for (int i = 1; i < 1000; i++)
            {
                string path = Path.Combine(MyWordDirectory, NewWordTxtName + "_" + i + ".xml");
                if (! File.Exists(path))
                {
                    return path;
                }
            }
            return "";
        }

        /// <summary>
        /// Adds a word to the list at once, then on a background task stores its JSON in a .dat
        /// file and appends a Word node to the XML file. If that task faults, the word is taken out
        /// of the list again.
        /// </summary>
        internal void AddToNewWord(string sContent,TransResp transModel,string jsonContent)
        {
            // The .dat name is the MD5 hash of the space-trimmed word, so adding the same word
            // text again targets the same detail file.
            var transFileName = Path.Combine(DetailDirectory, FileHelper.GenerateMD5(sContent.Trim(' ')) + ".dat");
            // The duplicate check compares the text exactly, with case and spaces included, unlike
            // the case-insensitive lookups elsewhere.
            if (NewWordList.Any(o => o.Word == sContent))
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_Translator_RepeatAddWordTip"]);
                return;
            }

            NewWordList.Add(new TranslatorWordModel()
            {
                Word = sContent,
            });
            CurrentWord = NewWordList.LastOrDefault();

            var myWordFilePath = Path.Combine(MyWordDirectory, NewWordTxtName + ".xml");
            // The file is about to change, so the cached xmlDoc is marked stale for Export and
            // WordSelectionChanged.
            isLoaded = false;
            Task.Factory.StartNew(() =>
            {
                //保存translateresponse,和translatorrequest
                File.WriteAllText(transFileName, jsonContent,System.Text.Encoding.UTF8);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                if (File.Exists(myWordFilePath))
                {
                    xmlDoc.Load(myWordFilePath);
                    FileInfo info = new FileInfo(myWordFilePath);
                    // The size check runs after the full file has been loaded. The full file is
                    // then moved to the numbered name, which the user is told about.
                    if (info.Length >= maxXmlLength)
                    {
                        string renamedPath = ReNameXml();
                        if (!string.IsNullOrEmpty(renamedPath))
                        {
                            // The word starts a new, empty document that the Save below writes
                            // under the current name.
                            File.Move(myWordFilePath, renamedPath);
                            xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                        }
                        // This message is shown whenever the limit is reached. renamedPath is
                        // empty when ReNameXml found no free name.
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "When the previous word file size has reached the limit, it has been renamed to" + renamedPath);
                    }
                }

                // A new or emptied document gets an XML declaration and the NewWords root before
                // any word is added.
                if (!xmlDoc.HasChildNodes)
                {
                    XmlNode xmldecNode = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
                    xmlDoc.AppendChild(xmldecNode);
                    XmlElement root = xmlDoc.CreateElement(xmlRootName);
                    root.SetAttribute("info", "The maximum size of this file is 10M");
                    xmlDoc.AppendChild(root);
                }

                // Appends a new Word element under the root for this entry.
                XmlNode parentNode = xmlDoc.SelectSingleNode(xmlRootName);
                XmlNode firstSubNode1 = xmlDoc.CreateElement(xmlFirstSSubNodeName);
                parentNode.AppendChild(firstSubNode1);

                // WordValue is created before TransPath so that the FirstChild and LastChild
                // lookups find the word and the path.
                CreateNode(xmlDoc, firstSubNode1, xmlWordValueNodeName, sContent.Trim().TrimEnd(' '));
                CreateNode(xmlDoc, firstSubNode1, xmlTransPathNodeName, transFileName); ;

                // Saving writes either the appended file or, after a rollover, a new file that
                // holds just this word.
                xmlDoc.Save(myWordFilePath);

            }).ContinueWith(r =>
            {
                // On failure, the exception is logged and the optimistic list entry is removed on
                // the UI thread. Files already written before the failure are left on disk.
                if (r.IsFaulted)
                {
                    LogHelper.LogError("add new word error:" + r.Exception.GetBaseException().StackTrace);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        var addedWord = NewWordList.FirstOrDefault(o => o.Word == sContent);
                        if (addedWord != null)
                            NewWordList.Remove(addedWord);
                    }));
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "add new word failed!");
                }
            });
        }


        /// <summary>
        /// Appends a child element with no namespace, whose text is the given value. Setting
        /// InnerText stores it as text content, so markup characters in the word are escaped.
        /// </summary>
        public void CreateNode(XmlDocument xmlDoc, XmlNode parentNode, string name, string value)
        {
            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, null);
            node.InnerText = value;
            parentNode.AppendChild(node);
        }
        /// <summary>
        /// Builds and creates, when missing, the Translator folder and its MyNewWord, Detail and
        /// SelectPath subfolders. For example, the base D:\Docs gives
        /// D:\Docs\Translator\MyNewWord\. Only TranslatorDirectory lacks a trailing separator.
        /// </summary>
        public void CreateBaseDirectory(string baseDirectory)
        {
            TranslatorDirectory = baseDirectory + "\\Translator";
            if (!Directory.Exists(TranslatorDirectory))
            {
                Directory.CreateDirectory(TranslatorDirectory);
            }
            MyWordDirectory = TranslatorDirectory + "\\MyNewWord\\";
            if (!Directory.Exists(MyWordDirectory))
            {
                Directory.CreateDirectory(MyWordDirectory);
            }
            DetailDirectory = TranslatorDirectory + "\\Detail\\";
            if (!Directory.Exists(DetailDirectory))
            {
                Directory.CreateDirectory(DetailDirectory);
            }
            SelectPathDirectory = TranslatorDirectory + "\\SelectPath\\";
            if (!Directory.Exists(SelectPathDirectory))
            {
                Directory.CreateDirectory(SelectPathDirectory);
            }
        }

        /// <summary>
        /// Switches the name box's colour with its focus. When focus is lost, it reloads the list
        /// from the file matching the typed name and warns if the reloaded list is empty.
        /// </summary>
        private void WordNameFocusableChanged(EventCommandParameter parameter)
        {
            var newWordView = parameter.Parameter as NewWordView;
            if (newWordView == null)
                return;

            var textbox = newWordView.WordNameTextBox;
            if (textbox.IsFocused)
            {
                textbox.Foreground = Brushes.Black;
            }
            else
            {
                textbox.Foreground = (SolidColorBrush)Application.Current.Resources["BookEditTTS"];
                var myWordFilePath = Path.Combine(MyWordDirectory, NewWordTxtName + ".xml");
                if (NewWordList != null && NewWordList.Count > 0)
                {
                    // The list is cleared first because LoadXml only appends.
                    NewWordList.Clear();
                }

                // The empty check runs in the callback, after LoadXml has finished adding words.
                LoadXml(myWordFilePath, () => 
                {
                    if (NewWordList.Count <= 0)
                    {
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_Translator_EmptyNewWordTip"]);
                    }
                });
            }
        }


        /// <summary>
        /// Shows the panel again by clearing IsHide.
        /// </summary>
        private void PopToRightClick(object e)
        {
            IsHide = false;
        }

        /// <summary>
        /// Hides the panel by setting IsHide, which the view reacts to through the property change.
        /// </summary>
        private void HideToleftClick(object e)
        {
            IsHide = true;
        }
    }
}
