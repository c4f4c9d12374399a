/*
 * Backs the cloud recognition tutorial window. It exposes localized texts and a privacy-policy
 * link that is shown only when App.SoftwareModel supplies one. It also offers a close command that
 * records the window's don't-show-again checkbox, and a link command that hands the link text to
 * Process.Start.
 */
using SoltaRix.ViewModels;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;

namespace SoltaRix.ViewModels.SubWindows
{
    public class CloudRecogTutorialViewModel : BaseViewModel
    {
        #region Command
        /// <summary>
        /// 窗体关闭
        /// </summary>
        public ICommand CloseCommand { get; set; }
        /// <summary>
        /// Bound to GarveTiaHyperlinkClick, which receives the link text as its parameter.
        /// </summary>
        public ICommand LinkCommand { get; set; }
        #endregion

        #region Public
        private string dontShowText;
        public string DontShowText
        {
            get { return dontShowText; }
            set
            {
                dontShowText = value;
                RaisePropertyChanged("DontShowText");
            }
        }
        private string garveTiaLink;
        public string GarveTiaLink
        {
            get { return garveTiaLink; }
            set
            {
                garveTiaLink = value;
                RaisePropertyChanged("GarveTiaLink");
            }
        }

        /// <summary>
        /// Set in InitializedAttribute from whether a privacy-policy link is configured.
        /// </summary>
        private bool isShowGarveTiaLink;
        public bool IsShowGarveTiaLink
        {
            get { return isShowGarveTiaLink; }
            set
            {
                isShowGarveTiaLink = value;
                RaisePropertyChanged("IsShowGarveTiaLink");
            }
        }
        private string garveTiaPrivacyPolicy;
        public string GarveTiaPrivacyPolicy
        {
            get { return garveTiaPrivacyPolicy; }
            set
            {
                garveTiaPrivacyPolicy = value;
                RaisePropertyChanged("GarveTiaPrivacyPolicy");
            }
        }
        private string garveTiaPrivacyPolicyProtectText;
        public string GarveTiaPrivacyPolicyProtectText
        {
            get { return garveTiaPrivacyPolicyProtectText; }
            set
            {
                garveTiaPrivacyPolicyProtectText = value;
                RaisePropertyChanged("GarveTiaPrivacyPolicyProtectText");
            }
        }
        #endregion

        #region Private

        protected override void InitializedAttribute()
        {
            // A null or empty GarveTiaPrivacyPolicyLink hides the link and leaves GarveTiaLink
            // unset; otherwise the configured text is copied as is.
            if (!string.IsNullOrEmpty(App.SoftwareModel.GarveTiaPrivacyPolicyLink))
            {
                IsShowGarveTiaLink = true;
                this.GarveTiaLink = App.SoftwareModel.GarveTiaPrivacyPolicyLink;
            }
            else
                IsShowGarveTiaLink = false;
        }

        protected override void InitializedCommand()
        {
            // Both commands take a plain object. Close expects the window itself as that object,
            // and LinkCommand expects the link text.
            CloseCommand = new DelegateCommand<object>(Close);
            LinkCommand = new DelegateCommand<object>(this.GarveTiaHyperlinkClick);
        }
        /// <summary>
        ///  多语言初始化
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> languagePackage = LanguageHelper.CurrentPackage;
            this.GarveTiaPrivacyPolicy = languagePackage["Key_About_GarveTiaPrivacyPolicy"];
            this.GarveTiaPrivacyPolicyProtectText = languagePackage["Key_About_GarveTiaPrivacyPolicyProtectText"];
            // DontShowText reuses the checkbox caption key Key_TTSWaring_CheckBoxText, and Title
            // is inherited from BaseViewModel.
            this.DontShowText = languagePackage["Key_TTSWaring_CheckBoxText"];
            Title = languagePackage["Key_CloudRecogWindow_Title"];
        }
        /// <summary>
        /// 关闭用户提示页面
        /// </summary>
        private void Close(object obj)
        {
            // obj must be the CloudRecogTutorialWindow itself. Any other value makes win null, and
            // the next line throws.
            CloudRecogTutorialWindow win = obj as CloudRecogTutorialWindow;
            win.Close();
            // The checkbox is read after Close has been called. A null IsChecked (indeterminate)
            // counts as unchecked, so IsNotShowAgain becomes false in that case.
            var showAgainChecked = win.ShowAgainTb.IsChecked;
            win.IsNotShowAgain = showAgainChecked ?? false;          
        }
        /// <summary>
        /// 我的店超链接
        /// </summary>
        /// <param name="obj"></param>
        private void GarveTiaHyperlinkClick(object obj)
        {
            try
            {
                string link = obj.ToString();
                if (!link.StartsWith("http"))
                {
                    link = "http://" + link;
                }
                // Building the Uri checks the string first: a malformed value throws
                // UriFormatException, the empty catch swallows it, and Process.Start is never
                // reached. A null obj fails the same way at ToString.
                Uri uri = new Uri(link);
                Process.Start(link);
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
