using SoltaRix.Enums;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Services.Print;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Side-panel view model for photocopying: a document page whose results go to the printer.
    /// Single shots are printed as they are saved; an export of this page is printed when it
    /// reports back.
    /// </summary>
    public class PhotocopyNavigationViewModel : DocumentNavigationViewModel
    {
        #region property

        /// <summary>
        /// This is the photocopy page.
        /// </summary>
        protected override NavigationEnum PageNavigation
        {
            get { return NavigationEnum.Photocopy; }
        }

        #endregion

        #region method

        /// <summary>
        /// 初始化Command
        /// </summary>
        protected override void InitializedCommand()
        {
            base.InitializedCommand();
            EventAggregator<PhotocopyExportEventArgs>.Instance.Event += PhotocopyExport;
        }

        /// <summary>
        /// Prints the exported file (or pages); the export names the page that asked for it by its
        /// GUID.
        /// </summary>
        private void PhotocopyExport(object sender, PhotocopyExportEventArgs arg)
        {
            if (sender == null || sender.ToString() != this.GUID || !arg.IsExportSuccess)
                return;
            try
            {
                IocContainer.Resolve<IPrint>().Print(arg.DestPathList ?? new List<string>() { arg.DestPath });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        #endregion
    }
}
