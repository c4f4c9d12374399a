/*
 * Builds an advert request from the configured advert URL plus the language key, the current
 * device's SN, VID and PID, and App.MacString, then fetches it only when the connection check
 * passes. The JSON reply is deserialized into AdvertContent entries, and on the startup call the
 * name of the first entry with pos 1 is kept in AdvertViewTitle for the app header. A missing URL,
 * a failed or empty response, or a null result all give an empty list rather than null. SetSilent
 * separately uses reflection to set the Silent property on a WebBrowser's underlying ActiveX
 * control.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.VideoManager;
using HttpService;
using LanleVel.Log;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Web.Configuration;
using System.Windows;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    public class AdvertViewModelService
    {
        public AdvertViewModelService()
        {

        }

        /// <summary>
        /// 获取APP顶部显示的广告标题
        /// </summary>
        internal static string AdvertViewTitle { get; private set; }

        /// <summary>
        /// 获取广告条
        /// </summary>
        /// <param name="type"> 启动返回 0，否则1</param>
        /// <returns></returns>
        public static List<AdvertContent> GetAdverts(int type = 0)
        {
            // Stays empty when offline or when the request throws, and either case makes the
            // method return an empty list below.
            string respstr = "";

            if (UpdateService.Instance.CheckInternetConnection())
            {
                var url = App.SoftwareModel.GetAdvertUrl;
                if (string.IsNullOrEmpty(url)) return new List<AdvertContent>();
                // Lets the parameters be appended directly, so a URL ending in "ads" becomes
                // "ads?language=...".
                if (!url.EndsWith("?")) url += "?";
                var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
                DeviceModel currentDevice = videoManagerViewModel.MainDeviceScene.CurrentDevice;
                // With no current device, the null-conditional operators leave sn, vid and pid
                // empty instead of throwing.
                string fullurl = url + "language=" + LanguageSetHelper.LanguageKey + "&sn=" + currentDevice?.SN + "&vid=" + currentDevice?.VID + "&pid=" + currentDevice?.PID + "&mac=" + App.MacString;
                try
                {
                    respstr = UpdateService.Instance.Get(fullurl);
                }
                catch (Exception ex)
                {
                    // Only the stack trace is logged, and respstr stays empty.
                    LogHelper.LogError(ex.StackTrace);
                }
            }

            if (string.IsNullOrEmpty(respstr)) return new List<AdvertContent>();
            var resp = JsonConvert.DeserializeObject<GetAdvertResp>(respstr);
            if (resp != null && resp.result != null)
            {
                // Only the startup call (type 0) changes AdvertViewTitle, and when no pos 1 entry
                // exists the previous title is kept.
                if (type == 0)
                {
                    AdvertContent text=resp.result.FirstOrDefault(o => o.pos == 1);
                    if (text != null)
                    {
                        AdvertViewTitle = resp.result.FirstOrDefault(o => o.pos == 1).name;//App顶部显示的广告词
                    }
                }
                // Returns every entry, not only the pos 1 entry used for the title.
                return resp.result;
            }

            return new List<AdvertContent>();
        }

        #region 设置webbrowser静音
        public static void SetSilent(WebBrowser webBrowser, bool hide)
        {
            try
            {
                // Reads the WPF WebBrowser's private ActiveX field, because the public API does
                // not expose the Silent property.
                FieldInfo fi = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
                if (fi == null) return;
                object obj = fi.GetValue(webBrowser);
                if (obj == null) return;
                // Late-bound SetProperty call on the COM object that passes hide as the new Silent
                // value.
                obj.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, obj, new object[] { hide });
            }
            catch (Exception ex)
            {
                // Reflection or COM failures are logged by message only, and the browser is left
                // unchanged.
                LogHelper.LogError(ex.Message);
            }
        }

        #endregion
    }
}
