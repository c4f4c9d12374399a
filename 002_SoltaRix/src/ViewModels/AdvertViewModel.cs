using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The advert page of the navigation bar: it shows the advert page the advert service names
    /// (AdvertWin's browser). It takes no pictures.
    /// </summary>
    public class AdvertViewModel : BaseNavigationViewModel
    {
        #region attribute

        /// <summary>
        /// The page's browser has loaded (the parameter is AdvertWin's WebBrowser): it shows the
        /// advert page.
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        private WebBrowser browser;

        /// <summary>
        /// The page the browser shows.
        /// </summary>
        private string advertUrl;

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
            Navigation = NavigationEnum.ADVERT;
            InitModel();
            IsCanWriteLastSetting = false;
        }

        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<EventCommandParameter>(p =>
            {
                browser = p.Parameter as WebBrowser;
                ShowAdvert();
            });
        }

        protected override void RegisterLanguageHandle()
        {
            // The advert follows the language: the service is asked again for its page. Its title
            // is set by MainViewModelService and HeaderViewModelService.
            LoadAdvert();
        }

        /// <summary>
        /// Asks the advert service (off the UI thread) for the adverts; the first one with a page
        /// (the title advert, position 1, has none to show) becomes the shown page.
        /// </summary>
        private void LoadAdvert()
        {
            Task.Factory.StartNew(() => AdvertViewModelService.GetAdverts(1)).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogHelper.LogError(task.Exception);
                    return;
                }
                List<AdvertContent> adverts = task.Result;
                AdvertContent advert = adverts.FirstOrDefault(o => o.pos != 1 && !string.IsNullOrEmpty(o.url)) ?? adverts.FirstOrDefault(o => !string.IsNullOrEmpty(o.url));
                if (advert == null)
                    return;
                ApplicationHelper.BeginInvoke(() =>
                {
                    advertUrl = advert.url;
                    ShowAdvert();
                });
            });
        }

        /// <summary>
        /// WebBrowser.Source cannot be bound, so the browser is sent to the advert page here once both
        /// are there.
        /// </summary>
        private void ShowAdvert()
        {
            if (browser != null && !string.IsNullOrEmpty(advertUrl))
                browser.Navigate(advertUrl);
        }

        /// <summary>
        /// The advert page takes no pictures.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            LogHelper.LogInfo("the advert page takes no pictures");
            return false;
        }

        /// <summary>
        /// Never reached: BeforeCapture refuses every capture.
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return false;
        }

        /// <summary>
        /// Never reached: BeforeCapture refuses every capture.
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            LogHelper.LogInfo("the advert page took no picture");
        }

        #endregion
    }
}
