/*
 * Backs a small translation popup. It holds the text, visibility and size values the window binds
 * to, and turns a translation response into formatted dictionary text. Callers put the window into
 * a waiting state with ShowOCRResult, then hand the response to ShowResult, which clears old
 * values, deserializes the nested dictionary JSON and fills the bound properties. ReTranslate
 * repeats the request on a background task and feeds its outcome back through ShowResult on the
 * dispatcher. The window reference used by CloseEndTimer is captured from the parameters of the
 * Loaded, MoveWin, BrowserLoaded, FullScreen and Close commands, so closing depends on one of
 * those having run first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using LanleVel.MVVM.Framework;
using SoltaRix.Models;
using SoltaRix.Helpers;
using SoltaRix.Views.SubWindows;
using SoltaRix.EventHandlers.Translator;
using SoltaRix.Enums;
using LanleVel.Log;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.Models.SubWindows;
using Newtonsoft.Json;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The bindable properties below all follow one pattern: the setter stores the value and raises
    /// PropertyChanged with a hand-written name string, with no equality check. Every assignment
    /// therefore notifies, even when the value is unchanged. A binding only updates if that string
    /// matches the property name exactly, so renaming a property means renaming its string too.
    /// </summary>
    public class FigTransViewModel:BaseViewModel
    {
        #region fields
        public EventHandler<EventArgs> CloseWinHandle;
        private string translateText;
        /// <summary>
        /// 获取或设置 翻译
        /// </summary>
        public string TranslateText
        {
            get { return translateText; }
            set
            {
                translateText = value;
                RaisePropertyChanged("TranslateText");
            }
        }

        private string addToNewWordText;
        /// <summary>
        /// 获取或设置 添加到单词表
        /// </summary>
        public string AddToNewWordText
        {
            get { return addToNewWordText; }
            set
            {
                addToNewWordText = value;
                RaisePropertyChanged("AddToNewWordText");
            }
        }

        private string moreText;
        /// <summary>
        /// 获取或设置 更多
        /// </summary>
        public string MoreText
        {
            get { return moreText; }
            set
            {
                moreText = value;
                RaisePropertyChanged("MoreText");
            }
        }

        private string screenText;
        /// <summary>
        /// 获取或设置 全屏
        /// </summary>
        public string ScreenText
        {
            get { return screenText; }
            set
            {
                screenText = value;
                RaisePropertyChanged("ScreenText");
            }
        }

        private string enText;
        /// <summary>
        /// 获取或设置 En
        /// </summary>
        public string EnText
        {
            get { return enText; }
            set
            {
                enText = value;
                RaisePropertyChanged("EnText");
            }
        }

        /// <summary>
        /// Initial size only. Loaded sets it to 30 and FullScreen to 38, so this value is seen only
        /// until the window's Loaded command runs.
        /// </summary>
        private double translateBtnSize = 32;
        /// <summary>
        /// 获取或设置 翻译按钮大小
        /// </summary>
        public double TranslateBtnSize
        {
            get { return translateBtnSize; }
            set
            {
                translateBtnSize = value;
                RaisePropertyChanged("TranslateBtnSize");
            }
        }

        /// <summary>
        /// Backs AddBtnSize. Loaded sets it to 32 and FullScreen to 41; this initializer applies
        /// only before Loaded.
        /// </summary>
        private double addBtnSiz = 30;
        /// <summary>
        /// 获取或设置 添加生词按钮大小
        /// </summary>
        public double AddBtnSize
        {
            get { return addBtnSiz; }
            set
            {
                addBtnSiz = value;
                RaisePropertyChanged("AddBtnSize");
            }
        }
        /// <summary>
        /// Set true by ShowOCRResult and ReTranslate while a result is pending. Set false by
        /// ShowResult and at the end of ReTranslate's dispatcher continuation, whether or not the
        /// request succeeded.
        /// </summary>
        private bool isTranslating = false;
        /// <summary>
        /// 获取或设置 是否正在转换中
        /// </summary>
        public bool IsTranslating
        {
            get { return isTranslating; }
            set
            {
                isTranslating = value;
                RaisePropertyChanged("IsTranslating");
            }
        }

        /// <summary>
        /// Filled once from the language package in RegisterLanguageHandle; nothing else in this
        /// class changes it.
        /// </summary>
        private string meiText;
        /// <summary>
        /// 获取或设置 美
        /// </summary>
        public string MeiText
        {
            get { return meiText; }
            set
            {
                meiText = value;
                RaisePropertyChanged("MeiText");
            }
        }

        /// <summary>
        /// Backs PinyinText, a different property from PingYinText further down. No method in this
        /// class assigns PinyinText; the localized pinyin label and the parsed symbol both go to
        /// PingYinText.
        /// </summary>
        private string pingyinText;
        /// <summary>
        /// 获取或设置 拼音
        /// </summary>
        public string PinyinText
        {
            get { return pingyinText; }
            set
            {
                pingyinText = value;
                RaisePropertyChanged("PinyinText");
            }
        }
        /// <summary>
        /// Plain auto-property without change notification, so bindings do not see changes to it.
        /// Loaded sets it true; CloseEndTimer and Timer_Tick set it false.
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// Raw response string stored by ReTranslate before deserialization. AddToText forwards it
        /// to subscribers alongside the parsed model.
        /// </summary>
        private string jsonContent;
        /// <summary>
        /// 获取或设置 返回内容Json
        /// </summary>
        public string JsonContent
        {
            get { return jsonContent; }
            set
            {
                jsonContent = value;
                RaisePropertyChanged("JsonContent");
            }
        }

        /// <summary>
        /// Has no initializer, so it starts as Visible, the enum's zero value. ClearValue collapses
        /// it, and ShowResult makes it visible again only after a non-empty result string arrives.
        /// </summary>
        private Visibility destContentVisible;
        /// <summary>
        /// 获取或设置 翻译内容区域是否可见
        /// </summary>
        public Visibility DestContentVisible
        {
            get { return destContentVisible; }
            set
            {
                destContentVisible = value;
                RaisePropertyChanged("DestContentVisible");
            }
        }

        /// <summary>
        /// Starts collapsed. More and FullScreen switch it to Visible, and no method in this class
        /// sets it back, so the detailed section stays open for the rest of this view model's life.
        /// </summary>
        private Visibility moreContentVisible = Visibility.Collapsed;
        /// <summary>
        /// 获取或设置 更多详细翻译是否可见
        /// </summary>
        public Visibility MoreContentVisible
        {
            get { return moreContentVisible; }
            set
            {
                moreContentVisible = value;
                RaisePropertyChanged("MoreContentVisible");
            }
        }

        /// <summary>
        /// Set by ShowResult and More from IsHasAdvert, and reset to false by Loaded.
        /// </summary>
        private bool isOpenAdvert = false;
        /// <summary>
        /// 获取或设置 是否打开广告界面
        /// </summary>
        public bool IsOpenAdvert
        {
            get { return isOpenAdvert; }
            set
            {
                isOpenAdvert = value;
                RaisePropertyChanged("IsOpenAdvert");
            }
        }
        /// <summary>
        /// Like the other uninitialized Visibility fields, it starts as Visible. ShowResult then
        /// sets it from IsHasAdvert once a result is shown.
        /// </summary>
        private Visibility advertVisible;
        /// <summary>
        /// 获取或设置 广告是否可见
        /// </summary>
        public Visibility AdvertVisible
        {
            get { return advertVisible; }
            set 
            {
                advertVisible = value;
                RaisePropertyChanged("AdvertVisible");
            }
        }

        /// <summary>
        /// Filled only for Chinese dictionary entries (lang 0) with the numbered detailed meanings
        /// built in ShowResult.
        /// </summary>
        private string zhDetail;
        /// <summary>
        /// 解释翻译
        /// </summary>
        public string ZhDetail
        {
            get { return zhDetail; }
            set
            {
                zhDetail = value;
                RaisePropertyChanged("ZhDetail");
            }
        }

        /// <summary>
        /// Holds two kinds of text over time. RegisterLanguageHandle first writes the localized
        /// pinyin label here; ClearValue blanks it, and ShowResult overwrites it with the first
        /// symbol's word_symbol.
        /// </summary>
        private string pingYinText;
        /// <summary>
        /// 获取或设置 翻译出的拼音
        /// </summary>
        public string PingYinText
        {
            get { return pingYinText; }
            set
            {
                pingYinText = value;
                RaisePropertyChanged("PingYinText");
            }
        }

        /// <summary>
        /// Made visible by ShowResult only when the first symbol carries a non-empty word_symbol.
        /// </summary>
        private Visibility pingYingVisible;
        /// <summary>
        /// 获取或设置 拼音文字是否可见
        /// </summary>
        public Visibility PingYingVisible
        {
            get { return pingYingVisible; }
            set
            {
                pingYingVisible = value;
                RaisePropertyChanged("PingYingVisible");
            }
        }

        /// <summary>
        /// Made visible by ShowResult when either the American or the British phonetic string of
        /// the first symbol is non-empty.
        /// </summary>
        private Visibility yingBiaoVisible;
        /// <summary>
        /// 获取或设置 音标是否可见
        /// </summary>
        public Visibility YingBiaoVisible
        {
            get { return yingBiaoVisible; }
            set
            {
                yingBiaoVisible = value;
                RaisePropertyChanged("YingBiaoVisible");
            }
        }

        /// <summary>
        /// Turned on by ShowResult when at least one of the five word-form strings (Wording,
        /// Worddone, WordPast, Wordpl, WordThird) was built; ClearValue turns it off.
        /// </summary>
        private Visibility exChangeVisible = Visibility.Collapsed;
        /// <summary>
        /// 翻译转换是否可见
        /// </summary>
        public Visibility ExChangeVisible
        {
            get { return exChangeVisible; }
            set 
            {
                exChangeVisible = value;
                RaisePropertyChanged("ExChangeVisible");
            }
        }
        
        /// <summary>
        /// Each word-form field holds a localized label, a colon and the forms, each followed by ";
        /// ". For example, past forms ["ran"] become "Label:ran;    ".
        /// </summary>
        private string wordPast;
        /// <summary>
        /// 获取或设置 过去式
        /// </summary>
        public string WordPast
        {
            get { return wordPast; }
            set
            {
                wordPast = value;
                RaisePropertyChanged("WordPast");
            }
        }
        private string worddone;
        /// <summary>
        /// 获取或设置 完成式
        /// </summary>
        public string Worddone
        {
            get { return worddone; }
            set
            {
                worddone = value;
                RaisePropertyChanged("Worddone");
            }
        }
        private string wording;
        /// <summary>
        /// 获取或设置 现在进行时
        /// </summary>
        public string Wording
        {
            get { return wording; }
            set
            {
                wording = value;
                RaisePropertyChanged("Wording");
            }
        }
        private string wordThird;
        /// <summary>
        /// 获取或设置 第三人称单数
        /// </summary>
        public string WordThird
        {
            get { return wordThird; }
            set
            {
                wordThird = value;
                RaisePropertyChanged("WordThird");
            }
        }

        private string wordpl;
        /// <summary>
        /// 获取或设置 过去分词
        /// </summary>
        public string Wordpl
        {
            get { return wordpl; }
            set
            {
                wordpl = value;
                RaisePropertyChanged("Wordpl");
            }
        }

        /// <summary>
        /// 20 in the compact layout set by Loaded and 28 after FullScreen.
        /// </summary>
        private double closeBtnSize=20;
        /// <summary>
        /// 获取或设置 关闭按钮的大小
        /// </summary>
        public double CloseBtnSize
        {
            get { return closeBtnSize; }
            set
            {
                closeBtnSize = value;
                RaisePropertyChanged("CloseBtnSize");
            }
        }

        /// <summary>
        /// Backs SrcContMaxWidth. Loaded restores 200, and FullScreen sets it to TextAreaWidth
        /// minus 128.
        /// </summary>
        private double srcContentMaxWidth=200;
        /// <summary>
        /// 获取或设置 源内容最大长度
        /// </summary>
        public double SrcContMaxWidth
        {
            get { return srcContentMaxWidth; }
            set
            {
                srcContentMaxWidth = value;
                RaisePropertyChanged("SrcContMaxWidth");
            }
        }

        /// <summary>
        /// Loaded restores 230; FullScreen sets it to TextAreaWidth minus 60.
        /// </summary>
        private double textBlockMaxWidth=230;
        /// <summary>
        /// 获取或设置 解释的最大长度
        /// </summary>
        public double TextBlockMaxWidth
        {
            get { return textBlockMaxWidth; }
            set
            {
                textBlockMaxWidth = value;
                RaisePropertyChanged("TextBlockMaxWidth");
            }
        }

        /// <summary>
        /// Visible in the compact layout. ClearValue hides it until ShowResult has a result to act
        /// on, and FullScreen hides it, because the maximized layout shows the close button
        /// instead.
        /// </summary>
        private Visibility fucBtnVisible=Visibility.Visible;
        /// <summary>
        /// 获取或设置 功能按钮是否可见
        /// </summary>
        public Visibility FucBtnVisible
        {
            get { return fucBtnVisible; }
            set
            {
                fucBtnVisible = value;
                RaisePropertyChanged("FucBtnVisible");
            }
        }

        /// <summary>
        /// Shown only in the maximized layout from FullScreen; Loaded collapses it again.
        /// </summary>
        private Visibility closeBtnVisible=Visibility.Collapsed;
        /// <summary>
        /// 获取或设置 关闭按钮是否可见
        /// </summary>
        public Visibility CloseBtnVisible
        {
            get { return closeBtnVisible; }
            set
            {
                closeBtnVisible = value;
                RaisePropertyChanged("CloseBtnVisible");
            }
        }

        /// <summary>
        /// More disables the button after expanding the details once, and Loaded re-enables it.
        /// </summary>
        private bool moreBtnEnabled=true;
        /// <summary>
        /// 获取或设置 更多按钮是否可可点击
        /// </summary>
        public bool MoreBtnEnAbled
        {
            get { return moreBtnEnabled; }
            set
            {
                moreBtnEnabled = value;
                RaisePropertyChanged("MoreBtnEnAbled");
            }
        }

        /// <summary>
        /// Holds the de-duplicated list of similar words built in the English branch of ShowResult,
        /// each entry followed by ";    ".
        /// </summary>
        private string similarWord;
        /// <summary>
        /// 获取或设置 相似词
        /// </summary>
        public string SimilarWord
        {
            get { return similarWord; }
            set
            {
                similarWord = value;
                RaisePropertyChanged("SimilarWord");
            }
        }

        /// <summary>
        /// Numbered English meanings, with a localized header, built from each tr_group's tr list
        /// in ShowResult.
        /// </summary>
        private string trs;
        /// <summary>
        /// 获取或设置 英文解释
        /// </summary>
        public string Trs
        {
            get { return trs; }
            set
            {
                trs = value;
                RaisePropertyChanged("Trs");
            }
        }

        /// <summary>
        /// Numbered example sentences built from each tr_group's example list; the count runs
        /// across all groups.
        /// </summary>
        private string examples;
        /// <summary>
        /// 获取或设置 例子
        /// </summary>
        public string Examples
        {
            get { return examples; }
            set
            {
                examples = value;
                RaisePropertyChanged("Examples");
            }
        }
        /// <summary>
        /// Part-of-speech text built from the first symbol's parts. Its layout differs between
        /// English (lang 1) and Chinese (lang 0) entries; see ShowResult.
        /// </summary>
        private string parts;
        /// <summary>
        /// 获取或设置 中文解释
        /// </summary>
        public string Parts
        {
            get { return parts; }
            set
            {
                parts = value;
                RaisePropertyChanged("Parts");

            }
        }
        /// <summary>
        /// Filled from ph_en of the first symbol in simple_means.
        /// </summary>
        private string enYingBiao;
        /// <summary>
        /// 获取或设置 en音标
        /// </summary>
        public string EnYingBiao
        {
            get { return enYingBiao; }
            set
            {
                enYingBiao = value;
                RaisePropertyChanged("EnYingBiao");
            }
        }
        /// <summary>
        /// Filled from ph_am of the first symbol in simple_means.
        /// </summary>
        private string amYingBiao;
        /// <summary>
        /// 获取或设置 美音标
        /// </summary>
        public string AmYingBiao
        {
            get { return amYingBiao; }
            set
            {
                amYingBiao = value;
                RaisePropertyChanged("AmYingBiao");
            }
        }

        private string sourceText;
        /// <summary>
        /// 获取或设置 原文内容
        /// </summary>
        public string SourceText
        {
            get { return sourceText; }
            set
            {
                sourceText = value;
                RaisePropertyChanged("SourceText");
            }
        }
        /// <summary>
        /// Set only by ReTranslate, to the first translated segment before ShowResult runs.
        /// </summary>
        private string destText;
        /// <summary>
        /// 获取或设置 目标内容
        /// </summary>
        public string DestText
        {
            get { return destText; }
            set
            {
                destText = value;
                RaisePropertyChanged("DestText");
            }
        }

        private double maxTextWidth=230;
        /// <summary>
        /// 获取或设置 翻译内容最大宽度
        /// </summary>
        public double MaxTextWidth
        {
            get { return maxTextWidth; }
            set
            {
                maxTextWidth = value;
                RaisePropertyChanged("MaxTextWidth");
            }
        }
        /// <summary>
        /// Starts visible. ShowResult collapses it when the response carries an empty dictionary
        /// string and shows it again when one is present.
        /// </summary>
        private Visibility meansVisible=Visibility.Visible;
        /// <summary>
        /// 获取或设置 解释区域是否可见
        /// </summary>
        public Visibility MeansVisible
        {
            get { return meansVisible; }
            set
            {
                meansVisible = value;
                RaisePropertyChanged("MeansVisible");
            }
        }
        /// <summary>
        /// Replaced by the window's actual height in FullScreen. The window height is otherwise not
        /// recomputed here.
        /// </summary>
        private double winHeight=500;
        /// <summary>
        /// 获取或设置 翻译窗口高度
        /// </summary>
        public double WinHeight
        {
            get { return winHeight; }
            set
            {
                winHeight = value;
                RaisePropertyChanged("WinHeight");
            }
        }
        /// <summary>
        /// Compact value, consistent with FullScreen's rule TextAreaWidth = WinWidth − 20, which
        /// gives 320 − 20 = 300.
        /// </summary>
        private double textAreaWidth=300;
        /// <summary>
        /// 获取或设置 文字区域宽度
        /// </summary>
        public double TextAreaWidth
        {
            get { return textAreaWidth; }
            set
            {
                textAreaWidth = value;
                RaisePropertyChanged("TextAreaWidth");
            }
        }
        /// <summary>
        /// Loaded resets it to 320; FullScreen replaces it with the maximized window's actual
        /// width.
        /// </summary>
        private double winWidth=320;
        /// <summary>
        /// 获取或设置 窗口宽度
        /// </summary>
        public double WinWidth
        {
            get { return winWidth; }
            set
            {
                winWidth = value;
                RaisePropertyChanged("WinWidth");
            }
        }

        /// <summary>
        /// The initial 220 equals the compact height Loaded uses when an advert exists. Without an
        /// advert, Loaded uses 380.
        /// </summary>
        private double scrollViewerHeight=220;
        /// <summary>
        /// 获取或设置 文字区域高度
        /// </summary>
        public double ScrollViewerHeight
        {
            get { return scrollViewerHeight; }
            set
            {
                scrollViewerHeight = value;
                RaisePropertyChanged("ScrollViewerHeight");
            }
        }

        /// <summary>
        /// False while ShowOCRResult waits for a result; true once ShowResult has run.
        /// </summary>
        private bool translateBtnEnabled;
        /// <summary>
        /// 翻译按钮是否可用
        /// </summary>
        public bool TranslateBtnEnabled
        {
            get { return translateBtnEnabled; }
            set 
            {
                translateBtnEnabled = value;
                RaisePropertyChanged("TranslateBtnEnabled");
            }
        }

        private bool addBtnEnabled;
        /// <summary>
        /// 添加按钮是否可用
        /// </summary>
        public bool AddBtnEnabled
        {
            get { return addBtnEnabled; }
            set 
            { 
                addBtnEnabled = value;
                RaisePropertyChanged("AddBtnEnabled");
            }
        }

        /// <summary>
        /// Read directly by ReTranslate to decide whether to play the response audio. ShowResult
        /// sets it from its isHasAudio argument, which defaults to false, so ReTranslate's own
        /// ShowResult call leaves it false afterwards.
        /// </summary>
        private bool isPlayAudio;

        /// <summary>
        /// 获取或设置 是否朗读翻译文本
        /// </summary>
        public bool IsPlayAudio
        {
            get { return isPlayAudio; }
            set
            {
                isPlayAudio = value;
                RaisePropertyChanged("IsPlayAudio");
            }
        }

        /// <summary>
        /// 翻译完之后的数据
        /// </summary>
        private TransResp transModel { get; set; }
        /// <summary>
        /// 获取或设置 是否有广告
        /// </summary>
        public bool IsHasAdvert { get; set; }
        /// <summary>
        /// Window captured from the most recent command parameter. CloseEndTimer and Timer_Tick
        /// close whatever is stored here.
        /// </summary>
        private FigTransWin win { get; set; }
        /// <summary>
        /// 源文本内容
        /// </summary>
        private string srcContent;
        /// <summary>
        /// 获取或设置的源文本内容
        /// </summary>
        public string SrcContent
        {
            get { return srcContent; }
            set
            {
                srcContent = value;
                RaisePropertyChanged("SrcContent");
            }
        }

        /// <summary>
        /// Translated text shown in the result area. ShowResult sets it only when the result string
        /// is non-empty.
        /// </summary>
        private string resContent;
        /// <summary>
        /// 获取或设置 翻译结果
        /// </summary>
        public string ResContent
        {
            get { return resContent; }
            set
            {
                resContent = value;
                RaisePropertyChanged("ResContent");
            }
        }

        /// <summary>
        /// No method in this class sets it true. Every path through ShowResult sets it false.
        /// </summary>
        private bool isLoading=false;
        /// <summary>
        /// 获取或设置 翻译数据是否获取成功
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }
        #endregion
        #region command
        /// <summary>
        /// 获取或设置 加载命令
        /// </summary>
        public ICommand LoadedCommmand { get; set; }
        /// <summary>
        /// 获取或设置 朗读原文
        /// </summary>
        public ICommand SoundPlayCommand { get; set; }
        /// <summary>
        /// 获取或设置 移动窗口命令
        /// </summary>
        public ICommand MoveWinCommand { get; set; }
        /// <summary>
        /// 获取或设置 更多命令
        /// </summary>
        public ICommand MoreCommand { get; set; }
        /// <summary>
        /// 获取或设置 全屏命令
        /// </summary>
        public ICommand FullCommand { get; set; }
        /// <summary>
        /// 获取或设置 关闭命令
        /// </summary>
        public ICommand CloseCommand { get; set;}
        /// <summary>
        /// 获取或设置 广告浏览器加载命令
        /// </summary>
        public ICommand BrowserLoadedCommand { get; set; }
        /// <summary>
        /// 获取或设置 再次翻译命令
        /// </summary>
        public ICommand ReTranslateCommand { get; set; }
        /// <summary>
        /// 获取或设置 添加到文本框命令
        /// </summary>
        public ICommand AddToTextCommand { get; set; }
        /// <summary>
        /// 获取或设置 文本内容改变
        /// </summary>
        public ICommand TextChangedCommad { get; set; }
        #endregion
        /// <summary>
        /// Overrides a BaseViewModel hook without doing any work; the starting values come from the
        /// field initializers above.
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// TextChangedCommad is not assigned here, so it stays null unless it is set elsewhere.
        /// </summary>
        protected override void InitializedCommand()
        {
            //初始化命令
            LoadedCommmand = new DelegateCommand<EventCommandParameter>(Loaded);
            SoundPlayCommand = new DelegateCommand<object>(SoundPlay);
            // MoveWin, BrowserLoaded and Loaded receive an EventCommandParameter and read the
            // window from its Parameter. Close and FullScreen instead expect the window itself as
            // the command parameter.
            MoveWinCommand = new DelegateCommand<EventCommandParameter>(MoveWin);
            MoreCommand = new DelegateCommand<object>(More);
            FullCommand = new DelegateCommand<object>(FullScreen);
            CloseCommand = new DelegateCommand<object>(Close);
            ReTranslateCommand = new DelegateCommand<object>(ReTranslate);
            AddToTextCommand = new DelegateCommand<object>(AddToText);
            BrowserLoadedCommand = new DelegateCommand<EventCommandParameter>(BrowserLoaded);
        }

        /// <summary>
        /// Copies the localized captions from the current language package by key. Each assignment
        /// raises PropertyChanged, so a re-run after a language change refreshes the bound labels.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            TranslateText = LanguageHelper.CurrentPackage["Key_Translator_TranslateText"];
            AddToNewWordText = LanguageHelper.CurrentPackage["Key_Translator_AddToNewWordText"];
            MoreText = LanguageHelper.CurrentPackage["Key_Translator_MoreText"];
            ScreenText = LanguageHelper.CurrentPackage["Key_Translator_ScreenText"];
            EnText = LanguageHelper.CurrentPackage["Key_Translator_EnText"];
            MeiText = LanguageHelper.CurrentPackage["Key_Translator_MeiText"];
            // This label goes into PingYinText, which ClearValue later blanks and ShowResult
            // overwrites with parsed pinyin, so the caption only survives until the first result.
            PingYinText = LanguageHelper.CurrentPackage["Key_Translator_PinyinText"];
        }

        #region function

        /// <summary>
        /// 添加到生词表
        /// </summary>
        /// <param name="e"></param>
        private void AddToText(object e)
        {
            // SrcContent is read without a null check, so it is expected to have been set by
            // ShowOCRResult or ShowResult first. The limit is strict: 2999 characters are
            // published, while 3000 produce the warning instead.
            if (this.SrcContent.Length<3000)
            {
                // Hands the source text, the last response model stored by ShowResult and the raw
                // JSON stored by ReTranslate to whichever subscribers listen for
                // AddToWordTxtEventArg. Nothing here waits for them.
                EventAggregator<AddToWordTxtEventArg>.Instance.Publish(this, new AddToWordTxtEventArg()
               {
                   SrcContent = SrcContent,
                   TransModel = transModel,
                   JsonContent=JsonContent
               });

            }
            else
            {
                // The warning closes on its own, and nothing is published. Its second argument
                // comes from the language package, while the message is fixed English text.
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "The original content is too long");
            }
           
        }
        /// <summary>
        /// Puts the window into its waiting state for newly recognized text. Old results are
        /// cleared, the source is shown, and both action buttons stay disabled until ShowResult
        /// re-enables them.
        /// </summary>
        public void ShowOCRResult(string content)
        {
            // Runs before SrcContent is set, so old results, phonetics and word forms do not stay
            // on screen next to the new source text.
            ClearValue();
            SrcContent = content;
            IsLoading = false;
            IsTranslating = true;
            TranslateBtnEnabled = false;
            AddBtnEnabled = false;
        }
        /// <summary>
        /// 清除数据
        /// </summary>
        private void ClearValue()
        {
            // MeansVisible is not reset here.
            ResContent = "";
            Wording = "";
            Worddone = "";
            WordPast = "";
            Wordpl = "";
            WordThird = "";
            SimilarWord = "";
            Trs = "";
            Examples = "";
            AmYingBiao = "";
            EnYingBiao = "";
            PingYinText = "";
            Parts = "";
            ZhDetail = "";
            // Collapsing every optional section here means ShowResult only has to switch on the
            // sections it actually fills. Sections without data in the new response stay hidden.
            ExChangeVisible = Visibility.Collapsed;
            YingBiaoVisible = Visibility.Collapsed;
            PingYingVisible = Visibility.Collapsed;
            DestContentVisible = Visibility.Collapsed;
            AdvertVisible = Visibility.Collapsed;
            FucBtnVisible = Visibility.Collapsed;
        }
        /// <summary>
        /// 展示翻译结果
        /// </summary>
        /// <param name="res"></param>
        /// <param name="resModel"></param>
        public void ShowResult(string content,string res,TransResp resModel,bool isHasAudio=false)
        {
            // The order matters. The model and the button states are set before ClearValue, and
            // ClearValue runs before parsing, so every section is rebuilt from this response
            // alone. Any exception raised inside the block goes to the catch at the end, which
            // closes the window instead of rethrowing.
            try
            {
                // Stored even when null, so a later AddToText publishes exactly what the last call
                // received.
                transModel = resModel;
                IsTranslating = false;
                TranslateBtnEnabled = true;
                AddBtnEnabled = true;
                // ReTranslate calls this without the optional argument, which turns audio playback
                // off for later calls.
                IsPlayAudio = isHasAudio;
                ClearValue();
               // Dictionary parsing is attempted only when the first translation segment carries a
               // dict value. Otherwise the method skips straight to showing the plain translated
               // string.
               if (resModel!=null&&resModel.trans_result!=null&&resModel.trans_result.FirstOrDefault().dict!=null)
               {
                    // The dict value is turned back into text with ToString and parsed again as
                    // JSON. Each nested section below (zdict, edict, simple_means,
                    // general_knowledge) is unwrapped the same way into its own model type.
                    string de = resModel.trans_result.FirstOrDefault()?.dict.ToString();
                    // An empty dictionary hides the meanings area entirely. A present one shows it
                    // even if none of the sub-sections later yields text.
                    if (string.IsNullOrEmpty(de))
                    {
                        MeansVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        MeansVisible = Visibility.Visible;
                        JsonSerializer serialize = new JsonSerializer();
                        result_dict model = serialize.Deserialize<result_dict>(new JsonTextReader(new StringReader(de)));
                        // lang selects the formatting. Convert.ToInt32 accepts a numeric string or
                        // number, and a null value becomes 0, so an entry without lang is handled
                        // as Chinese. Non-numeric text throws into the catch.
                        if (model!=null)
                        {
                            //判断语系
                            int lang = Convert.ToInt32(model.lang);
                            //中->中
                            if (lang==0)
                            {
                                //中译词
                                if (model.word_result.zdict != null)
                                {
                                    // Chinese-to-Chinese detail: zdict holds means, each means
                                    // holds exp groups, and each exp holds des entries. Every des
                                    // contributes a numbered main line followed by its sub lines.
                                    string z = model.word_result.zdict.ToString();
                                    if (!string.IsNullOrEmpty(z))
                                    {
                                        zdict zmodel = JsonConvert.DeserializeObject<zdict>(z);
                                        if (zmodel != null && zmodel.detail != null && zmodel.detail.means != null && zmodel.detail.means.Count > 0)
                                        {
                                            // Both accumulators span all means and exp groups, so
                                            // numbering continues across them. Two means with one
                                            // des each produce "1." and "2.", not two "1." lines.
                                            string mean = "";
                                            int numIndex = 0;
                                            foreach (means item in zmodel.detail.means)
                                            {
                                                if (item.exp!=null&&item.exp.Count>0)
                                                {
                                                    foreach (exp e in item.exp)
                                                    {
                                                        // des and sub are iterated without null checks, so
                                                        // every exp is expected to carry a des list and
                                                        // every des a sub list.
                                                        foreach (des d in e.des)
                                                        {
                                                            if (string.IsNullOrEmpty(mean))
                                                            {
                                                                // The header is added lazily by the first des. If no
                                                                // des exists, mean stays empty and ZhDetail ends up
                                                                // as an empty string.
                                                                mean = LanguageHelper.CurrentPackage["Key_FigTransWin_DetailMeans"] + ":\r\n";
                                                            }
                                                            numIndex++;
                                                            // Example: des main "A" with sub ["a1"] adds
                                                            // "1.A\na1\n\n" after the header line, giving
                                                            // "Header:\r\n1.A\na1\n\n".
                                                            mean += numIndex.ToString() + "." + d.main + "\n";
                                                            foreach (string sub in d.sub)
                                                            {
                                                                mean += sub + "\n";
                                                            }
                                                            mean += "\n";
                                                        }
                                                    }
                                                }
                                            }
                                            ZhDetail = mean;
                                        }
                                    }
                                }
                            }
                            //英-中
                            if (lang==1)
                            {
                                //英译词
                                if (model.word_result.edict!=null)
                                {
                                    // English-to-Chinese detail: edict.item holds groups, and each
                                    // tr_group can carry example sentences, English meanings (tr)
                                    // and similar words. All three are collected into separate
                                    // strings across every group.
                                    string e = model.word_result.edict.ToString();
                                    if (!string.IsNullOrEmpty(e))
                                    {
                                        edict emodel = JsonConvert.DeserializeObject<edict>(e);
                                        if (emodel!=null&&emodel.item!=null&&emodel.item.Count>0)
                                        {
                                            // exIndex numbers the examples and zhIndex numbers the
                                            // English meanings, despite its name; similar words
                                            // are not numbered. Example: tr ["a","b"] and example
                                            // ["x"] give "Header:\r\n1.a\n2.b\n" and
                                            // "Header:\r\n1.x\n".
                                            string ex = "";
                                            string en = "";
                                            string zh = "";
                                            int exIndex=0;
                                            int zhIndex = 0;
                                            foreach (itemgroup group in emodel.item)
                                            {
                                                if (group.tr_group!=null&&group.tr_group.Count>0)
                                                {
                                                    for (int i = 0; i < group.tr_group.Count; i++)
                                                    {
                                                        if (group.tr_group[i].example!=null&&group.tr_group[i].example.Count>0)
                                                        {
                                                            foreach (string exampstr in group.tr_group[i].example)
                                                            {
                                                                if (string.IsNullOrEmpty(ex))
                                                                {
                                                                    ex += LanguageHelper.CurrentPackage["Key_FigTransWin_Example"] + ":\r\n";
                                                                }
                                                                exIndex++;
                                                                ex += exIndex.ToString()+"."+exampstr + "\n";
                                                            }
                                                        }
                                                        if (group.tr_group[i].tr!=null&&group.tr_group[i].tr.Count>0)
                                                        {
                                                            foreach (string trstr in group.tr_group[i].tr)
                                                            {
                                                                if (string.IsNullOrEmpty(en))
                                                                {
                                                                    en += LanguageHelper.CurrentPackage["Key_FigTransWin_EnMeans"] + ":\r\n";
                                                                }
                                                                zhIndex++;
                                                                en +=zhIndex.ToString()+"."+ trstr + "\n";
                                                            }
                                                        }
                                                        if (group.tr_group[i].similar_word!=null&&group.tr_group[i].similar_word.Count>0)
                                                        {
                                                            foreach (string similarwrod in group.tr_group[i].similar_word)
                                                            {
                                                                if (string.IsNullOrEmpty(zh))
                                                                {
                                                                    zh += LanguageHelper.CurrentPackage["Key_FigTransWin_SameMeanWords"] + ":\r\n";
                                                                }
                                                                // This is a substring test against the whole
                                                                // accumulated string, header included. A word
                                                                // already contained in an earlier word is skipped:
                                                                // after "happy;    " has been added, "hap" is not
                                                                // added.
                                                                if (!zh.Contains(similarwrod))
                                                                {
                                                                    zh += similarwrod+";    ";
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Each property is assigned only when its text was
                                            // built. Otherwise it keeps the empty value set by
                                            // ClearValue.
                                            if (!string.IsNullOrEmpty(en))
                                            {
                                                Trs = en;
                                            }
                                            if (!string.IsNullOrEmpty(ex))
                                            {
                                                Examples = ex;
                                            } 
                                            if (!string.IsNullOrEmpty(zh))
                                            {
                                                SimilarWord = zh;
                                            }
                                        }
                                    }
                                }
                            }

                            //简单解释
                            if (model.word_result.simple_means != null)
                            {
                                // simple_means is processed for any lang value, not only 0 and 1.
                                // It supplies the word forms, phonetics and part-of-speech text.
                                string s = model.word_result.simple_means.ToString();
                                if (!string.IsNullOrEmpty(s))
                                {
                                    simple_means smeans = JsonConvert.DeserializeObject<simple_means>(s);
                                    // Each of the five form lists becomes "Label:" followed by
                                    // every form and ";    ". The label comes from the language
                                    // package only when the list has at least one entry.
                                    if (smeans.exchange != null)
                                    {
                                        string wording = "";
                                        string worddone = "";
                                        string wordpast = "";
                                        string wordthird = "";
                                        string wordpl = "";
                                        exchange chenge = smeans.exchange;
                                        if (chenge.word_ing != null && chenge.word_ing.Count > 0)
                                        {
                                            foreach (string arg in chenge.word_ing)
                                            {
                                                if (string.IsNullOrEmpty(wording))
                                                {
                                                    wording = LanguageHelper.CurrentPackage["Key_FigTransWin_WordDoing"] + ":";
                                                }
                                                wording += arg + ";    ";
                                            }
                                        }
                                        if (chenge.word_done != null && chenge.word_done.Count > 0)
                                        {
                                            foreach (string arg in chenge.word_done)
                                            {
                                                if (string.IsNullOrEmpty(worddone))
                                                {
                                                    worddone = LanguageHelper.CurrentPackage["Key_FigTransWin_WordDone"] + ":";
                                                }
                                                worddone += arg + ";    ";
                                            }
                                        }
                                        if (chenge.word_past != null && chenge.word_past.Count > 0)
                                        {
                                            foreach (string arg in chenge.word_past)
                                            {
                                                if (string.IsNullOrEmpty(wordpast))
                                                {
                                                    wordpast = LanguageHelper.CurrentPackage["Key_FigTransWin_WordPast"] + ":";
                                                }
                                                wordpast += arg + ";    ";
                                            }
                                        }
                                        if (chenge.word_pl != null && chenge.word_pl.Count > 0)
                                        {
                                            foreach (string arg in chenge.word_pl)
                                            {
                                                if (string.IsNullOrEmpty(wordpl))
                                                {
                                                    wordpl = LanguageHelper.CurrentPackage["Key_FigTransWin_Wordpl"] + ":";
                                                }
                                                wordpl += arg + ";    ";
                                            }
                                        }
                                        if (chenge.word_third != null && chenge.word_third.Count > 0)
                                        {
                                            foreach (string arg in chenge.word_third)
                                            {
                                                if (string.IsNullOrEmpty(wordthird))
                                                {
                                                    wordthird = LanguageHelper.CurrentPackage["Key_FigTransWin_WordThird"] + ":";
                                                }
                                                wordthird += arg + ";    ";
                                            }
                                        }
                                        // Concatenating the five strings tests whether any of them
                                        // is non-empty. A single form, for example only a past
                                        // tense, is enough to show the word-form section.
                                        if (!string.IsNullOrEmpty(wording + worddone + wordpast + wordpl + wordthird))
                                        {
                                            ExChangeVisible = Visibility.Visible;
                                        }
                                        if (!string.IsNullOrEmpty(wording))
                                        {
                                            Wording = wording;
                                        }
                                        if (!string.IsNullOrEmpty(worddone))
                                        {
                                            Worddone = worddone;
                                        }
                                        if (!string.IsNullOrEmpty(wordpast))
                                        {
                                            WordPast = wordpast;
                                        }
                                        if (!string.IsNullOrEmpty(wordpl))
                                        {
                                            Wordpl = wordpl;
                                        }
                                        if (!string.IsNullOrEmpty(wordthird))
                                        {
                                            WordThird = wordthird;
                                        }
                                    }
                                    // Only the first symbol entry is used, for pinyin, both
                                    // phonetics and parts; later entries are ignored.
                                    if (smeans!=null&&smeans.symbols!=null&&smeans.symbols.Count>0)
                                    {
                                        // Overwrites whatever is in PingYinText, including the
                                        // localized label from RegisterLanguageHandle.
                                        PingYinText = smeans.symbols.FirstOrDefault().word_symbol;
                                        AmYingBiao = smeans.symbols.FirstOrDefault().ph_am;
                                        EnYingBiao = smeans.symbols.FirstOrDefault().ph_en;
                                        if (!string.IsNullOrEmpty(AmYingBiao)||!string.IsNullOrEmpty(EnYingBiao))
                                        {
                                            YingBiaoVisible = Visibility.Visible;
                                        }
                                        if (!string.IsNullOrEmpty(PingYinText))
                                        {
                                            PingYingVisible = Visibility.Visible;
                                        }
                                        string part = "";
                                        // Entries are formatted by lang. For English (1), means
                                        // are plain strings joined by commas under the
                                        // part-of-speech line. For Chinese (0), each means item is
                                        // itself JSON deserialized into zhMeans. For any other
                                        // lang value, parts add nothing.
                                        foreach (parts childPart in smeans.symbols.FirstOrDefault().parts)
                                        {
                                            if (childPart.means != null && childPart.means.Count > 0)
                                            {
                                                if (lang == 1)
                                                {
                                                    string pmean = "";
                                                    if (!string.IsNullOrEmpty(childPart.part))
                                                    {
                                                        part = part + childPart.part + "\n";
                                                    }
                                                    for (int i = 0; i < childPart.means.Count; i++)
                                                    {
                                                        // The last meaning gets no trailing comma: part "n."
                                                        // with means ["apple","fruit"] yields
                                                        // "n.\napple,fruit\n".
                                                        if (i == childPart.means.Count - 1)
                                                        {
                                                            pmean += childPart.means[i];
                                                        }
                                                        else
                                                        {
                                                            pmean += childPart.means[i] + ",";
                                                        }
                                                    }
                                                    if (!string.IsNullOrEmpty(pmean)) { part = part + pmean + "\n"; }
                                                }
                                                else if (lang == 0)
                                                {
                                                    foreach (object m in childPart.means)
                                                    {
                                                        // Each item is converted to text and parsed again as
                                                        // JSON. Its part, word_mean and means become three
                                                        // blocks of the output.
                                                        zhMeans means = JsonConvert.DeserializeObject<zhMeans>(m.ToString());
                                                        if (means != null)
                                                        {
                                                            part = part + means.part + "\n";
                                                            part = part + means.word_mean + "\n";
                                                            string pmean = "";
                                                            if (means.means != null && means.means.Count > 0)
                                                            {
                                                                foreach (string mn in means.means)
                                                                {
                                                                    // A full-width comma follows every meaning,
                                                                    // including the last one, and a blank line closes
                                                                    // the block.
                                                                    pmean = pmean + mn + "，";
                                                                }
                                                                pmean += "\n\n";
                                                            }
                                                            part += pmean;
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                        // Assigned even when nothing was collected, which leaves
                                        // Parts empty.
                                        Parts = part;
                                    }
                                }
                            }

                            //普通知识
                            if (model.word_result.general_knowledge!=null)
                            {
                                string g = model.word_result.general_knowledge.ToString();
                                if (!string.IsNullOrEmpty(g))
                                {
                                    general_knowledge gmodel = JsonConvert.DeserializeObject<general_knowledge>(g);
                                }
                            }
                        }
                    }
               }
                // An empty translated string counts as failure. The popup is closed and a warning
                // shown, and the source and result text of this response are never displayed,
                // although the dictionary fields above may already have been filled.
                if (string.IsNullOrEmpty(res))
                {
                    IsLoading = false;
                    CloseEndTimer();
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "Translation failed, no result returned");
                    return;
                }
                SrcContent = content;
                ResContent = res;
                IsLoading = false;
                // IsHasAdvert is set asynchronously by BrowserLoaded. A result that arrives before
                // that lookup finishes is shown without the advert area.
                if (IsHasAdvert)
                {
                    IsOpenAdvert = true;
                    AdvertVisible = Visibility.Visible;
                }
                else
                {
                    IsOpenAdvert = false;
                    AdvertVisible = Visibility.Collapsed;
                }
                // The result area and function buttons are shown only on this success path. On
                // every other path they stay collapsed from ClearValue.
                DestContentVisible = Visibility.Visible;
                FucBtnVisible = Visibility.Visible;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; the loading state is cleared and the popup closed
                // instead.
                IsLoading = false;
                CloseEndTimer();
            }
        }

        /// <summary>
        /// 移动窗口
        /// </summary>
        /// <param name="parameter"></param>
        private void MoveWin(EventCommandParameter parameter)
        {
            // Also refreshes the stored window reference. WPF's DragMove only works while the left
            // mouse button is down, so this command belongs on a mouse-down event.
            win = parameter.Parameter as FigTransWin;
            win.DragMove();
        }
        /// <summary>
        /// 再次翻译（中转英）
        /// </summary>
        /// <param name="e"></param>
        private void ReTranslate(object e)
        {
            // Marks the request as running before the background task starts. The dispatcher
            // continuation clears the flag again on both success and failure.
            IsTranslating = true;
            // These locals are written on the thread-pool task and read in the continuation, which
            // runs only after the task has finished. resModel starts as an empty model, so the
            // continuation's null check fails only when deserialization itself returns null.
            string dstStr = "";
            bool playRes = true;
            TransResp resModel = new TransResp();
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Uses the current SrcContent and the source and destination language codes
                    // held by FigTranslateSvc. Running on a pool thread keeps the UI responsive
                    // during the network call.
                    string res = BaiduTranslateSvc.Translate(SrcContent, FigTranslateSvc.Instance.SrcLanguage.NCode, FigTranslateSvc.Instance.DestLanguage.NCode);
                    JsonContent = res;
                    resModel = Newtonsoft.Json.JsonConvert.DeserializeObject<TransResp>(res);
                    if (resModel != null && resModel.trans_result!=null)
                    {
                        // Only the first translated segment is kept, both for the text and for its
                        // audio.
                        dstStr = resModel.trans_result.FirstOrDefault().dst;
                        string resSound = resModel.trans_result.FirstOrDefault().dst_tts;
                        // Audio plays only when the response carries dst_tts and isPlayAudio is
                        // set at the moment this line runs.
                        if (!string.IsNullOrEmpty(resSound)&&isPlayAudio)
                        {
                            playRes = FigTranslateSvc.Instance.PlayMp3(resSound, NavigationEnum.Translator, "TTSMP3");
                        }
                    }
                    // Reports success even when trans_result was missing. dstStr then stays empty,
                    // and ShowResult treats the empty result as failure and closes the window.
                    return true;
                }
                catch (Exception)
                {
                    // Any exception from the call or from parsing becomes false, and the
                    // continuation then only clears IsTranslating.
                    return false;
                }
            }).ContinueWith((taskResult) =>
            {
                // ContinueWith runs off the UI thread, so the property updates and ShowResult are
                // posted to the application dispatcher. Reading taskResult.Result cannot throw
                // here, because the task body catches its own exceptions.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (taskResult.Result == true&&resModel!=null)
                    {
                        DestText = dstStr;
                        // Passes the stored SrcContent back in as the content, so the source
                        // display stays as it was. isHasAudio is not passed, so IsPlayAudio
                        // becomes false.
                        ShowResult(SrcContent, dstStr, resModel);
                                        
                    }
                    IsTranslating = false;
                }));
            });
        }
        /// <summary>
        /// 广告浏览器加载完成
        /// </summary>
        /// <param name="parameter"></param>
        private void BrowserLoaded(EventCommandParameter parameter)
        {
            // Stores the window and hooks the browser's LoadCompleted event, then looks up adverts
            // on a background task. IsHasAdvert ends true only when an entry with pos 2 and a
            // non-empty url exists and navigation starts without throwing.
            win = parameter.Parameter as FigTransWin;
            if (win.browser != null)
            {
                win.browser.LoadCompleted += Browser_LoadCompleted;
            }
            List<AdvertContent> adverts = new List<AdvertContent>();
            Task.Factory.StartNew(() =>
            {
                // The list is replaced by the service result on the pool thread. The continuation
                // reads it only after this assignment has completed.
                adverts = AdvertViewModelService.GetAdverts(1);
            }).ContinueWith((result) =>
            {
                // The empty case sets IsHasAdvert directly on the continuation's pool thread; the
                // non-empty case posts its decision to the dispatcher.
                if (adverts.Count > 0)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Takes the first advert whose pos equals 2. Other positions are ignored
                        // by this window.
                        AdvertContent firstContent = adverts.FirstOrDefault(o => o.pos == 2);
                        if (firstContent != null && !string.IsNullOrEmpty(firstContent.url) && win.browser != null)
                        {
                            try
                            {
                                IsHasAdvert = true;
                                // IsHasAdvert is set before navigation, and new Uri throws on a
                                // malformed url. Such a failure lands in the catch below, which
                                // logs the message and resets the flag.
                                win.browser.Navigate(new Uri(firstContent.url));
                            }
                            catch (Exception ex)
                            {
                                LogHelper.LogError(ex.Message);
                                IsHasAdvert = false;
                            }
                        }
                        else
                        {
                            IsHasAdvert = false;
                        }
                    }));
                }
                else
                {
                    IsHasAdvert = false;
                }
            });
            
        }

        private void Browser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.Message);
            }
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="obj"></param>
        private void Close(object obj)
        {
            // win is overwritten with the parameter, so the command must pass the window itself.
            // Any other parameter leaves win null, and CloseEndTimer then only clears IsShow.
            win = obj as FigTransWin;
            // Recognition is flagged off and the audio thread stopped before the window closes, so
            // neither keeps running after the popup is gone.
            FigTranslateSvc.Instance.IsRecoging = false;
            FigTranslateSvc.Instance.AbortMp3Thread();
            CloseEndTimer();
        }
        /// <summary>
        /// 全屏显示
        /// </summary>
        /// <param name="obj"></param>
        private void FullScreen(object obj)
        {
            // The maximized layout derives every width from the window's actual size. With
            // ActualWidth 1366: TextAreaWidth 1346, TextBlockMaxWidth 1286, SrcContMaxWidth 1218.
            win = obj as FigTransWin;
            if (win != null)
            {
                win.WindowState = WindowState.Maximized;
                WinHeight = win.ActualHeight;
                WinWidth = win.ActualWidth;
                TextAreaWidth = WinWidth - 20;
                TextBlockMaxWidth = TextAreaWidth - 60;
                SrcContMaxWidth = TextAreaWidth - 128;
                CloseBtnSize = 28;
                AddBtnSize = 41;
                TranslateBtnSize = 38;
                // With an advert, the text area gets a fixed 550. Without one, the advert grid is
                // collapsed to height 0 and the text area takes the window height minus 100, so
                // 768 gives 668.
                if (IsHasAdvert)
                {
                    ScrollViewerHeight = 550;
                }
                else
                {
                    win.AdvertGrid.Height = 0;
                    ScrollViewerHeight = WinHeight -100;
                }
                // Heights are written straight onto the named elements as well as through the
                // bound properties.
                win.ScroViewer.Height = ScrollViewerHeight;
                win.MainBorder.Height = WinHeight;
                MoreContentVisible = Visibility.Visible;
                CloseBtnVisible = Visibility.Visible;
                // The maximized layout swaps the function buttons for the close button and opens
                // the detailed section.
                FucBtnVisible = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 更多的详细释义
        /// </summary>
        /// <param name="obj"></param>
        private void More(object obj)
        {
            // Expands the details and grows the text area to 520 without an advert, or 360 when
            // the advert shares the space. The button then disables itself until the next Loaded.
            MoreContentVisible = Visibility.Visible;
            if (!IsHasAdvert)
            {
                ScrollViewerHeight = 520;
            }
            else
            {
                ScrollViewerHeight = 360;
            }
            MoreBtnEnAbled = false;
            IsOpenAdvert = IsHasAdvert;
        }
        /// <summary>
        /// 朗读文字
        /// </summary>
        /// <param name="obj"></param>
        private void SoundPlay(object obj)
        {
            // Replays the audio through FigTranslateSvc; nothing in this view model's state is
            // read or changed.
            FigTranslateSvc.Instance.RePlay();
        }
        /// <summary>
        /// 窗口被加载完成
        /// </summary>
        /// <param name="obj"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // Restores the compact layout whenever the window loads, since a previous FullScreen
            // may have changed the sizes. The scroll height depends on IsHasAdvert as it stands at
            // that moment: 380 without an advert and 220 with one.
            win = parameter.Parameter as FigTransWin;
            IsShow = true;
                WinWidth = 320;
                CloseBtnSize = 20;
                AddBtnSize = 32;
                TranslateBtnSize = 30;
                if (!IsHasAdvert)
                {
                    ScrollViewerHeight = 380;
                }
                else
                {
                    ScrollViewerHeight = 220;
                }
                TextAreaWidth = 300;
                TextBlockMaxWidth = 230;
                SrcContMaxWidth = 200;
                MoreBtnEnAbled = true;
                // The close button is hidden and the function buttons shown again, reversing
                // FullScreen's swap; the advert panel starts closed.
                CloseBtnVisible = Visibility.Collapsed;
                FucBtnVisible = Visibility.Visible;
                IsOpenAdvert = false;
        }
        #endregion
        #region timer
        public void StartEndTimer()
        {
        }
        /// <summary>
        /// 获取或设置 结束转换
        /// </summary>
        public void CloseEndTimer()
        {
           // Called from ShowResult's failure paths and from Close. IsShow is cleared even when no
           // window has been captured yet.
           if (win != null)
            {
                win.Close();
            }
            IsShow = false;
        }
        /// <summary>
        /// 计时到时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Does the same work as CloseEndTimer, but posts it to the application dispatcher, so
            // it can be called from a thread other than the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (win != null)
                {
                    win.Close();
                }
                IsShow = false;
            }));
        }
        #endregion
    }
}
