/*
 * Reacts to events of the main window and turns key presses from a global keyboard hook into
 * configured hotkey actions. On load the window is maximized, given the software name as its title
 * and stored in ViewModelLocator.MainViewInstance, which the hotkey dispatcher later reads to
 * activate or test the window. Key presses become strings of trimmed modifier names plus the
 * pressed key, joined by the plus separator constant. These are compared in any order against
 * entries in LastSettingHelper.LastSettingsCustomKeyDic. The static SoftClosing flag is shared by
 * both classes and makes close and hotkey events do nothing.
 */
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections;
using System.Windows;
using System.IO;
using System.Windows.Controls;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.Models;
using System.Diagnostics;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using System.Windows.Forms;
using System.Data;
using LanleVel.Log;
using System.Speech.Synthesis;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Interop;
using Microsoft.VisualBasic.ApplicationServices;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.Services
{
    public class CommoMainViewModelService
    {
        /// <summary>
        /// Read by Close and KeyboardHookHelper_KeyDownEvent; while true, close requests are not
        /// routed to the header close routine and hook key presses are dropped.
        /// </summary>
        public static bool SoftClosing = false;
        /// <summary>
        /// Returns silently when the parameter is not a Window; otherwise it publishes the window
        /// as MainViewInstance, which ExacuteByKeyDown needs for the activate and capture hotkeys.
        /// </summary>
        internal static void Loaded(EventCommandParameter obj)
        {
            Window window = obj.Parameter as Window;
            if (window == null)
            {
                return;
            }
            window.WindowState = WindowState.Maximized;
            var commomainvm = window.DataContext as CommonMainViewModel;
            commomainvm.Title = App.SoftwareModel.Soft_Name;
            ViewModelLocator.MainViewInstance = window;
        }
        /// <summary>
        /// Ends a press-and-drag gesture by restoring the arrow cursor and clearing IsMouseDown;
        /// the flag is left alone if the DataContext is not a CommonMainViewModel.
        /// </summary>
        public static void MouseLeftButtonUp(EventCommandParameter parameter)
        {
            var view = parameter.Parameter as Window;
            view.Cursor = System.Windows.Input.Cursors.Arrow;
            var commomainvm = view.DataContext as CommonMainViewModel;
            if (commomainvm != null)
            {
                commomainvm.IsMouseDown = false;
            }            
        }
        /// <summary>
        /// While SoftClosing is set this does nothing, so the close path runs only once through
        /// HeaderViewModelService.CloseWindow.
        /// </summary>
        internal static void Close(EventCommandParameter obj)
        {
            if (!SoftClosing)
            {
                var window = obj.Parameter as Window;

                HeaderViewModelService.CloseWindow(window, true);
            }

        }
        /// <summary>
        /// Accepts a dropped image already on drag enter, and only the first dropped file is
        /// considered.
        /// </summary>
        internal static void DragEnter(EventCommandParameter parameter)
        {
            var window = parameter.Parameter as Window;
            var mainViewModel = window.DataContext as VisualMainViewModel;
            var dragEventArgs = parameter.EventArgs as System.Windows.DragEventArgs;
            string[] fileNames = null;
            if (dragEventArgs.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
                fileNames = dragEventArgs.Data.GetData(System.Windows.DataFormats.FileDrop) as string[];
            // No file-drop data, for example dragged text, leaves Effects untouched.
            if (fileNames == null) return;
            if ((int)fileNames.Count() == 0) dragEventArgs.Effects = System.Windows.DragDropEffects.None;
            else
            {

                string fileFullName = fileNames.FirstOrDefault();
                // The extension is lowercased first, so "photo.JPG" and "photo.png" pass while
                // "photo.bmp" or a missing path gets the None effect.
                if (File.Exists(fileFullName) && (Path.GetExtension(fileFullName).ToLower() == ".jpg" || Path.GetExtension(fileFullName).ToLower() == ".png"))
                {
                    //提示图片不能重复添加
                    if (mainViewModel.VisualizerViewModel.IsHasImagePath(fileFullName))
                    {
                        // A duplicate shows an auto-closing warning and returns before Effects is
                        // set and before DropImage, so the image is not added twice.
                        var result = ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_RepeatInsert"]);
                        return;
                    }
                    dragEventArgs.Effects = System.Windows.DragDropEffects.Copy;

                    // DropImage takes a queue, so the single accepted path is wrapped in a
                    // one-item queue.
                    Queue<string> validFileFullNames = new Queue<string>();
                    validFileFullNames.Enqueue(fileFullName);
                    mainViewModel.VisualizerViewModel.DropImage(validFileFullNames);

                }
                else
                {
                    dragEventArgs.Effects = System.Windows.DragDropEffects.None;
                }
            }
        }
    }

    public class CustomHotKeyViewModelService
    {


        //离开和右边的ctrl名字都是一样的,用于在添加热健时替换掉左右来区分！
        public static string LeftAltKeyStr = Key.LeftAlt.ToString();
        /// <summary>
        /// The Right* strings serve only as sources of the trimmed names "Alt", "Ctrl" and "Shift",
        /// so either physical side yields the same hotkey text.
        /// </summary>
        public static string RightAltKeyStr = Key.RightAlt.ToString();

        public static string LeftCtrlKeyStr = System.Windows.Input.Key.LeftCtrl.ToString();
        public static string RightCtrlKeyStr = System.Windows.Input.Key.RightCtrl.ToString();
        public static string LeftShiftKeyStr = System.Windows.Input.Key.LeftShift.ToString();
        public static string RightShiftKeyStr = System.Windows.Input.Key.RightShift.ToString();
        /// <summary>
        /// Strips the side word so left and right modifiers compare equal, e.g. "RightCtrl" becomes
        /// "Ctrl" and "LeftShift" becomes "Shift". The length guards keep the bare arrow keys
        /// "Right" (5 chars) and "Left" (4 chars) unchanged. Right is tested first, and any failure
        /// is logged and yields an empty string.
        /// </summary>
        public static string TrimLeftRight(string baseString)
        {
            try
            {
                if (baseString.Length > 5 && baseString.Contains("Right"))
                {
                    return baseString.Replace("Right", "");
                }
                if (baseString.Length > 4 && baseString.Contains("Left"))
                {
                    return baseString.Replace("Left", "");
                }
                return baseString;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return "";
            }
        }
        //添加热键
        public static List<string> GetModifierKeyList()
        {
            // Names are added in the fixed order Ctrl, Alt, Shift, e.g. holding Shift and left
            // Ctrl gives ["Ctrl", "Shift"]; the order does not matter because the comparison sorts
            // both sides.
            List<string> results = new List<string>();
            try
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    results.Add(CustomHotKeyViewModelService.TrimLeftRight(CustomHotKeyViewModelService.RightCtrlKeyStr));
                }
                if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                {

                    results.Add(CustomHotKeyViewModelService.TrimLeftRight(CustomHotKeyViewModelService.RightAltKeyStr));
                }
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    results.Add(CustomHotKeyViewModelService.TrimLeftRight(CustomHotKeyViewModelService.RightShiftKeyStr));
                }              
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }

            return results;
        }
        /// <summary>
        /// Builds the current combination from live modifier state plus the pressed key and
        /// normalizes the stored string part by part, so a saved "LeftCtrl+A" matches pressing
        /// either Ctrl with A. Any exception counts as no match.
        /// </summary>
        public static bool CheckKeyDown(string configKeyStr, System.Windows.Input.Key downKey)
        {
            try
            {

                string downKeyStr = GetCurrentKeyStr(downKey.ToString());
                // Splitting on the char separator and rejoining with the string separator trims
                // every part while keeping the same joined format as GetCurrentKeyStr.
                configKeyStr = string.Join(ShopConsts.ContactPlus, configKeyStr.Split(ShopConsts.ContactCharPlus).Select(TrimLeftRight));
                bool checkResult = IsKeyDownEqaulConfig(downKeyStr, configKeyStr);
                return checkResult;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return false;
            }

        }
        public static string GetCurrentKeyStr(string downKey)
        {
            try
            {
                List<string> modifierKeyList = GetModifierKeyList();
                // The pressed key goes last after the modifiers, e.g. Ctrl and Alt held with D
                // gives "Ctrl", "Alt", "D" joined by the separator.
                modifierKeyList.Add(TrimLeftRight(downKey));

                //注意左右ctrl左右alt 左右shift 到配置文件件中变成了一种快捷键，
                //lan 下和lshift在含义上相同的！
                var configKeyStr = string.Join(ShopConsts.ContactPlus, modifierKeyList);
                return configKeyStr;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// The comparison ignores order: "Shift+Ctrl+A" and "Ctrl+Shift+A" both sort to A, Ctrl,
        /// Shift and join to "ACtrlShift". Repeated parts still count, so "Ctrl+A" differs from
        /// "Ctrl+Ctrl+A".
        /// </summary>
        public static bool IsKeyDownEqaulConfig(string downKeyStr, string configKeyStr)
        {
            try
            {
                List<string> downList = new List<string>(downKeyStr.Split(ShopConsts.ContactCharPlus));
                List<string> configlist = new List<string>(configKeyStr.Split(ShopConsts.ContactCharPlus));
                downList.Sort();
                configlist.Sort();
                bool isAllSame = string.Join(string.Empty, downList) == string.Join(string.Empty, configlist);
                if (isAllSame)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {

                LanleVel.Log.LogHelper.LogError(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// A combination is rejected if a current model already binds exactly the same text, or if
        /// a saved entry whose CustomHot_KeyIsShow is "0" matches it in any order. Errors also
        /// return false, so a failure blocks the hotkey instead of allowing a duplicate.
        /// </summary>
        public static bool IsHoKeyLegal(string combineText)
        {
            try
            {
                var settingsViewModel = ViewModelLocator.GetInstance().SettingsViewModel;
                if (settingsViewModel.CustomHotKeyViewModel.CustomHotKeyModels.Any(s => s.CustomKeyBordValueForBinding == combineText))
                {
                    return false;
                }
                if (LastSettingHelper.LastSettingsCustomKeyDic.Count > 0
                    && LastSettingHelper.LastSettingsCustomKeyDic.Any(s => s.Value["CustomHot_KeyIsShow"] == $"0" && IsKeyDownEqaulConfig(s.Value["CustomHot_KeyBoard"], combineText)))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {

                LanleVel.Log.LogHelper.LogError(ex.StackTrace);
                return false;
            }

        }
        /// <summary>
        /// Scans every saved entry and dispatches on the kind of entry: a value equal to the
        /// Key_ButtonKey_Active name, a value equal to the Key_ButtonKey_Capture name, or otherwise
        /// a custom hotkey. Several entries can fire for one key press.
        /// </summary>
        private static void ExacuteByKeyDown(Key downKey)
        {
            try
            {
                if (LastSettingHelper.LastSettingsCustomKeyDic.Count > 0)
                {
                    foreach (var key in LastSettingHelper.LastSettingsCustomKeyDic.Keys)
                    {
                        var currentDic = LastSettingHelper.LastSettingsCustomKeyDic[key];
                        string configKeyStr = currentDic["CustomHot_KeyBoard"];


                        if (currentDic.Any(s => s.Value == nameof(LanguageKey.Key_ButtonKey_Active)))
                        {
                            //是添加的四个热健自带的功能

                            if (ViewModelLocator.MainViewInstance is null)
                            {
                                // Without a main window the whole scan stops here, so entries
                                // after this one are skipped as well.
                                break;
                            }
                            if (ViewModelLocator.MainViewInstance.WindowState != WindowState.Minimized)
                            {
                                // Activation only brings back a minimized window; in any other
                                // state this entry is skipped.
                                continue;
                            }
                            if (CheckKeyDown(configKeyStr, downKey))
                            {


                                User32Helper.ActivateOtherWindow(ViewModelLocator.MainViewInstance.Title);


                            }
                        }
                        else if (currentDic.Any(s => s.Value == nameof(LanguageKey.Key_ButtonKey_Capture)))
                        {

                            // Capture works only while the main window has focus.
                            if (!ViewModelLocator.MainViewInstance.IsActive)
                            {
                                continue;
                            }
                            if (MainViewModelService.IsCanCapture)
                            {
                                if (CheckKeyDown(configKeyStr, downKey))
                                {
                                    LanleVel.Log.LogHelper.LogInfo("main windows is active,can capture");

                                    // KeyCapture is queued on the UI dispatcher without waiting,
                                    // so the hook callback returns at once.
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                    {
                                        MainViewModelService.KeyCapture();
                                    }));
                                }

                            }
                        }
                        else 
                        {
                            //是自定义快捷健
                            if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation is HotKeyNavigationViewModel
                                && MainViewModelService.IsCanCapture && ViewModelLocator.GetInstance().VideoManagerViewModel.IsLicense && ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsVideoShow)
                            {
                                // Custom hotkeys run only on the hotkey navigation page with
                                // capture allowed, a license and video shown.
                                var hotKeyViewModel = (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation as HotKeyNavigationViewModel);
                                if (hotKeyViewModel.IsTiming || hotKeyViewModel.IsAICapturing)
                                {
                                    // A running timer or AI capture ends the whole scan, not just
                                    // this entry.
                                    return;
                                }
                                var itemNameValueDic = currentDic;
                                var hotkey = itemNameValueDic["CustomHot_Key"];
                                if (itemNameValueDic.Any(s => s.Value == hotkey))
                                {
                                    if (CheckKeyDown(configKeyStr, downKey))
                                    {
                                        hotKeyViewModel.ExcuteActionForHotKey(hotkey);
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }
            catch (Exception ex) { LanleVel.Log.LogHelper.LogError(ex.StackTrace); }
        }

        /// <summary>
        /// Receives Windows Forms key events from the hook and forwards them only when no editing
        /// or settings UI could need the keystrokes. Because &amp;&amp; binds tighter than ||, the
        /// editable-file check applies only when CurrentFile is not null.
        /// </summary>
        public static void KeyboardHookHelper_KeyDownEvent(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (CommoMainViewModelService.SoftClosing
                    || LastSettingHelper.LastSettingsCustomKeyDic.Count < 1
                    || ViewModelLocator.GetInstance().HeaderViewModel.IsSettingShow ||
                    ViewModelLocator.GetInstance().FolderViewModel.CurrentFile != null//需要判断是否是在编辑
                    && ViewModelLocator.GetInstance().FolderViewModel.CurrentFile.IsEditable)
                {
                    return;
                }
                //有可能是在编辑图片
                if (MainViewModelService.IsTabelEditing)
                {
                    return;
                }
                // Converts the Win32 virtual-key code from the Forms event into a WPF Key, so the
                // key names match the WPF Key strings used in the saved configuration.
                var downKey = KeyInterop.KeyFromVirtualKey(e.KeyValue);


                ExacuteByKeyDown(downKey);
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }

        }
    }
}
