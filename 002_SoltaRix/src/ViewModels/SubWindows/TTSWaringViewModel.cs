/*
 * View model for a TTS warning dialog that shows localized step-by-step instructions and a "don't
 * show again" check box. Confirm passes that choice to the shared recognition service, saves it to
 * the last settings and closes the window. The close button and the title-bar drag only act on the
 * window and save nothing.
 */
using SoltaRix.Helpers;
using SoltaRix.Services;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;
using System.Windows.Input;

namespace SoltaRix.ViewModels.SubWindows
{
    public class TTSWaringViewModel : BaseViewModel
    {


        #region 语言包


        private string checkBoxText;      /// 不再提示
        public string CheckBoxText {
            get { return checkBoxText; }
            set { checkBoxText = value; RaisePropertyChanged("CheckBoxText"); }
        }

        private string stepsText;      ///操作步骤
        public string StepsText
        {
            get { return stepsText; }
            set { stepsText = value; RaisePropertyChanged("StepsText"); }
        }


        private string ttsWaringContent;     ///  点击菜单“帮助”——》点击“功能演示”——》参考“词典模式说明”打开，功能演示——》选择“添加单词”
        public string TTSWaringContent
        {
            get { return ttsWaringContent; }
            set { ttsWaringContent = value; RaisePropertyChanged("TTSWaringContent"); }
        }
        #endregion  ///语言包

        #region 命令部分
        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        public ICommand MouseLeftButtonDownCommand { get; set; }
        /// <summary>
        /// 窗口关闭
        /// </summary>
        public ICommand WinCloseCommand { get; set; }

        public ICommand ConfirmCommand { get; set; }
        #endregion

        /// <summary>
        /// Bound to the dialog's check box and read only by Confirm.
        /// </summary>
        private bool isNoPopNextTime;

        public bool IsNoPopNextTime
        {
            get { return isNoPopNextTime; }
            set { isNoPopNextTime = value; RaisePropertyChanged("IsNoPopNextTime"); }
        }
        protected override void InitializedAttribute()
        {
        }


        protected override void InitializedCommand()
        {
            MouseLeftButtonDownCommand = new DelegateCommand<LanleVel.MVVM.Framework.EventCommandParameter>(MouseLeftButtonDown);
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClose);
            // Confirm takes a plain object, so its bound parameter must be the Window itself
            // rather than an EventCommandParameter.
            ConfirmCommand = new DelegateCommand<object>(Confirm);

        }

        protected override void RegisterLanguageHandle()
        {
            // Each key is read with the dictionary indexer and throws KeyNotFoundException if
            // missing; Title is inherited from BaseViewModel.
            Dictionary<string, string> package = LanguageHelper.CurrentModel.Package;
            TTSWaringContent = package["Key_TTSWaring_Content"];
            StepsText = package["Key_TTSWaring_StepsText"];
            CheckBoxText = package["Key_TTSWaring_CheckBoxText"];
            this.Title = package["Key_TTSWarin_Title"];
           

        }

        private void Confirm(object obj)
        {
            System.Windows.Window window = obj as System.Windows.Window;
            if (window == null) return;

            // Updates the live flag on the shared service instance for the current run and stores
            // the same value under Key_TTSWaring_IsNoPopNextTime, both before the window closes.
            RecogTheadSvc.Instance.IsTTSWaringNoPop = IsNoPopNextTime;
            LastSettingHelper.WriteValue("Key_TTSWaring_IsNoPopNextTime", IsNoPopNextTime);
            window.Close();
        }
        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="parameter"></param>
        private void WinClose(LanleVel.MVVM.Framework.EventCommandParameter parameter)
        {
            // Closes without storing the check box state, so closing the window this way leaves
            // the saved choice unchanged.
            System.Windows.Window window = parameter.Parameter as System.Windows.Window;
            if (window == null) return;
            window.Close();
        }
        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="parameter"></param>
        private void MouseLeftButtonDown(LanleVel.MVVM.Framework.EventCommandParameter parameter)
        {
            System.Windows.Window window = parameter.Parameter as System.Windows.Window;
            if (window == null) return;
            window.DragMove();
        }
    }
}
