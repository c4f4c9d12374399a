using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// The help page of the navigation bar (IsHelpAsVM 1, in place of the header's help menu):
    /// the user guide, the update check and the registration. It takes no pictures.
    /// </summary>
    public class HealperViewModel : BaseNavigationViewModel
    {
        #region attribute

        public ICommand UserGuideCommand { get; set; }

        public ICommand UpdateCommand { get; set; }

        public ICommand RegisterCommand { get; set; }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
            Navigation = NavigationEnum.Healper;
            InitModel();
            IsCanWriteLastSetting = false;
        }

        protected override void InitializedCommand()
        {
            UserGuideCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Helper);
            UpdateCommand = new DelegateCommand<EventCommandParameter>(p => MainViewModelService.CheckAutoUpate());
            RegisterCommand = new DelegateCommand<EventCommandParameter>(Register);
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// Opens the registration notice of the edition.
        /// </summary>
        private void Register(EventCommandParameter parameter)
        {
            Window dialog = VersionHelper.GetVersionMode() == VersionEnum.GALVALIX ? (Window)new RegistrationDialogForGalvalix() : new RegistrationDialog();
            dialog.Owner = ViewModelLocator.MainViewInstance;
            IocContainer.Resolve<ISubWindowShowDialog>().ShowDialog(dialog);
        }

        /// <summary>
        /// The help page takes no pictures.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            LogHelper.LogInfo("the help page takes no pictures");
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
        }

        #endregion
    }
}
