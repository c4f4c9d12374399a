using SoltaRix.Enums;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// The OCR entry of the navigation bar. Clicking it opens the OCR window
    /// (MainViewModelService.MouseLeftButtonDown) instead of showing a side panel, so the page
    /// itself takes no pictures and is never saved as the selected page.
    /// </summary>
    public class OCRNavigationViewModel : BaseNavigationViewModel
    {
        #region method

        protected override void InitializedAttribute()
        {
            Navigation = NavigationEnum.OCR;
            InitModel();
            IsCanWriteLastSetting = false;
            GroupTypes.Add(NavigationGroupType.OfficeModel);
        }

        protected override void InitializedCommand()
        {
            // The entry has no commands: the click on it is handled by the navigation bar.
        }

        protected override void RegisterLanguageHandle()
        {
            // The entry has no texts but its title, which the base page keeps in the language.
        }

        /// <summary>
        /// The OCR entry takes no pictures; the OCR window works on files.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            LogHelper.LogInfo("the OCR entry takes no pictures");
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
            LogHelper.LogInfo("the OCR entry took no picture");
        }

        #endregion
    }
}
