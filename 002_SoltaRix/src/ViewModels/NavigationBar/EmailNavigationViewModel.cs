/*
 * Backs the email navigation target. It holds localized button texts, the list of email options
 * and the current EmailParameterModel, and it hands initialization, the capture steps and the
 * command handlers to the static EmailNavigationViewModelService. A send starts in SendAction,
 * which copies the GUID and calls SendFunc. SendFunc builds and updates a ServiceModel and then
 * takes one of two paths by output format. For PDF it hands the pages to ExportApplictionHelper
 * and stores the email key; HotKeyEmailExport, subscribed to the export event, later mails the
 * exported file with that key. For other formats it converts every page, adds the files to the
 * folder view, mails them on a background task and clears the temp file collection. The two
 * UpdateNavigationParameter overloads copy settings from another view model or from saved values
 * into this instance's EmailParameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Export;
using SoltaRix.Models;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Exists;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services.Navigation;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;
using NPOI.HSSF.Util;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Implements ISend through SendAction and CanSend, and IDeleteImageFromWaitProcessList through
    /// DeleteImage. Most of the logic behind these members is in EmailNavigationViewModelService,
    /// which receives this instance.
    /// </summary>
    public class EmailNavigationViewModel : BaseNavigationViewModel , ISend,IDeleteImageFromWaitProcessList
    {
        /// <summary>
        /// 頁面移轉到NavigationView時發生方式的控制事件命令。
        /// </summary>
        public ICommand SelectCroppingChangedCommnad { get; set; }

        /// <summary>
        /// Email事件命令。
        /// </summary>
        public ICommand EmailCommand { get; set; }

        /// <summary>
        /// 擷取事件命令。
        /// </summary>
        public ICommand CaptureCommand { get; set; }

        /// <summary>
        /// Starts enabled. The setter raises a change only when the value really differs.
        /// </summary>
        private bool captureButtonIsEnable = true;

        /// <summary>
        /// 擷取按鈕是否啟用。
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set
            {
                // This equality guard prevents redundant PropertyChanged notifications. The text
                // and flag setters below have no guard and notify on every assignment.
                if (captureButtonIsEnable == value)
                    return;

                captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        private string photoButtonText;

        /// <summary>
        /// Photo按鈕使用的字串。
        /// </summary>
        public string PhotoButtonText
        {
            get { return photoButtonText; }
            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }

        private EmailParameterModel emailParameter;

        /// <summary>
        /// 這個NavigationView專用的數據類別。
        /// </summary> 
        public EmailParameterModel EmailParameter
        {
            get { return emailParameter; }
            set
            {
                // This check compares references, so a different model instance with the same
                // contents is still assigned and announced.
                if (emailParameter == value) return;

                emailParameter = value;
                RaisePropertyChanged("EmailParameter");
            }
        }

        private string croppingName;

        /// <summary>
        /// 用來顯示Cropping名稱的文字。
        /// </summary>
        public string CroppingName
        {
            get { return croppingName; }
            set
            {
                croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        private string removeFingerText;

        /// <summary>
        /// 移除手指按鈕上將使用的文字。
        /// </summary>
        public string RemoveFingerText
        {
            get { return removeFingerText; }
            set
            {
                removeFingerText = value;
                RaisePropertyChanged("RemoveFingerText");
            }
        }

        private bool removeFingerIsEnable = true;

        /// <summary>
        /// 手指按鈕是否可以使用的屬性。
        /// </summary>
        public bool RemoveFingerIsEnable
        {
            get { return removeFingerIsEnable; }
            set
            {
                removeFingerIsEnable = value;
                RaisePropertyChanged("RemoveFingerIsEnable");
            }
        }

        private string emailName;

        /// <summary>
        /// Email的名稱。
        /// </summary>
        public string EmailName
        {
            get { return emailName; }
            set
            {
                emailName = value;
                RaisePropertyChanged("EmailName");
            }
        }

        /// <summary>
        /// Starts as an empty collection, not null. This lets CanSend read Count before any email
        /// options have been loaded.
        /// </summary>
        private ObservableCollection<EmailOptionModel> emailOptionModels = new ObservableCollection<EmailOptionModel>();

        /// <summary>
        /// 目標中所有Email設定的models。
        /// </summary>
        public ObservableCollection<EmailOptionModel> EmailOptionModels
        {
            get { return emailOptionModels; }
            set
            {
                emailOptionModels = value;
                RaisePropertyChanged("EmailOptionModels");
            }
        }

        /// <summary>
        /// Starts empty so that a binding shows blank text until RegisterLanguageHandle assigns the
        /// localized label.
        /// </summary>
        private string sendButtonText = "";

        public string SendButtonText
        {
            get { return sendButtonText; }
            set
            {
                sendButtonText = value;
                RaisePropertyChanged("SendButtonText");
            }
        }

        public BackgroundWorker ImageProcessThread;

        /// <summary>
        /// Holds the EmailItem key of the most recent SendFunc call. HotKeyEmailExport reads it
        /// when the PDF export reports back, so each later call to SendFunc replaces it.
        /// </summary>
        private string _emailKey;

        /// <summary>
        /// Forwards the paths to the service, which removes those images from the list of pages
        /// waiting to be processed.
        /// </summary>
        public void DeleteImage(List<string> pathList)
        {
            EmailNavigationViewModelService.DeleteImageFormWaitProcess(pathList);
        }


     

        /// <summary>
        /// 初始化屬性
        /// </summary>
        protected override void InitializedAttribute()
        {
      
            //初始化NavigationView中的數據模型。
            EmailNavigationViewModelService.InitializedModel(this);

            //初始化Cropping數據。
            EmailNavigationViewModelService.InitializedCropping(this);

            //初始化Email數據。
            EmailNavigationViewModelService.InitializedEmail(this);

            //初始化EdgeRestore數據。
            EmailNavigationViewModelService.InitailizedEdgeRestore(this);

            //初始化影像設定數據。
            EmailNavigationViewModelService.InitailizedImageSetting(this);

            //初始化Prefix。
            EmailNavigationViewModelService.InitailizedPrefix(this);

            //初始化OutputFormat。
            EmailNavigationViewModelService.InitailizedOutputFormat(this);

            //初始化命名形式。
            EmailNavigationViewModelService.InitailizedNameFormat(this);
        }

        /// <summary>
        /// 初始化命令。
        /// </summary>
        protected override void InitializedCommand()
        {
            // The cropping command receives an EventCommandParameter. The SelectedCroppingChanged
            // override below reuses the same handler by wrapping this instance in that type.
            SelectCroppingChangedCommnad = new DelegateCommand<EventCommandParameter>(EmailNavigationViewModelService.SelectedCroppingChanged);
            // The second delegate is the CanExecute predicate, so the email button is disabled
            // whenever EmailNavigationViewModelService.CanEmail returns false.
            EmailCommand = new DelegateCommand<object>(EmailNavigationViewModelService.Email, EmailNavigationViewModelService.CanEmail);
            CaptureCommand = new DelegateCommand<object>(EmailNavigationViewModelService.ButtonCapture, EmailNavigationViewModelService.CanCapture);
            // Subscribes to the export-finished event. Every instance subscribes, and
            // HotKeyEmailExport then filters the events by GUID.
            EventAggregator<HotKeyEmailExportEventArgs>.Instance.Event += HotKeyEmailExport;
       
        }

        /// <summary>
        /// 註冊當切換語系時，NavigationView中要更新的屬性。
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
         
            // Runs when the language changes. It re-reads every label from
            // LanguageHelper.CurrentPackage, and UpdateOptionDisplayName refreshes the display
            // names inside each option list.
            AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];
            ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];
            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            UpdateOptionDisplayName(CroppingOptionModels);
            ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            UpdateOptionDisplayName(ImageSettingOptionModels);
            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];
            // The name-format caption comes from the software model's NamedByText through
            // LanguageSetHelper, not from a fixed package key.
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            UpdateOptionDisplayName(NameFormatOptionModels);
            OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];

            EmailName = LanguageHelper.CurrentPackage["EMAILOPTIONKEY"];
            // Output format options need their own loop because an option may have no DisplayKey.
            foreach (OutputFormatOptionModel model in OutputFormatOptionModels)
            {
                if (!string.IsNullOrEmpty(model.DisplayKey))
                {
                    model.DisplayName = LanguageHelper.CurrentPackage[model.DisplayKey];
                }
                else
                {
                    // Without a DisplayKey the enum name itself is shown; for example,
                    // OutputFormatEnum.PDF displays as "PDF".
                    model.DisplayName = model.OutputFormatMode.ToString();
                }
            }

            RemoveFingerText = LanguageHelper.CurrentPackage["FINGERCOVERKEY"];
            EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];
            PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            // TempFileParameter may not exist yet when this handler runs, so the clear-button text
            // is set only when it is present.
            if (TempFileParameter != null)
            {
                TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
            }

            SendButtonText = LanguageHelper.CurrentPackage["Key_EmailNavigation_Send"];
        }


        /// <summary>
        /// 是否啟用Cropping。
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            // Passes this instance as the parameter because the service handler is written for the
            // command path and reads the view model from it.
            EmailNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter() { Parameter = this });
        }

        /// <summary>
        /// 預先執行頁面存檔的動作。
        /// </summary>
        /// <param name="service">配置檔。</param>
        /// <param name="pageModels">System.Colletctions.Generic.IList「SoltaRix.Models.TempFile.BasePageModel」。</param>
        /// <returns>bool值，判斷是否成功。</returns>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            // pageModels is not passed on; the service works from this view model instead.
            bool result = EmailNavigationViewModelService.BeforeCapture(service, this);
            return result;
        }

        /// <summary>
        /// 進行頁面存檔的動作。
        /// </summary>
        /// <param name="serviceModel">配置檔。</param>
        /// <param name="pageModels">System.Colletctions.Generic.IList「SoltaRix.Models.TempFile.BasePageModel。</param>
        /// <returns>bool值，判斷是否成功。</returns>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            // As in BeforeCapture, the page list is ignored and the service receives this
            // instance.
            bool result = EmailNavigationViewModelService.CaptureM(serviceModel, this);
            return result;
        }

        /// <summary>
        /// 完成頁面存檔之後，執行的動作。
        /// </summary>
        /// <param name="service">配置檔。</param>
        /// <param name="pageModels">System.Colletctions.Generic.IList「SoltaRix.Models.TempFile.BasePageModel。</param>
        public override void AfterCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            // Passes this instance rather than pageModels to the service's post-capture step.
            EmailNavigationViewModelService.AfterCapture(service, this);
        }

        /// <summary>
        /// 進行Email的實際動作。
        /// </summary>
        /// <param name="srcPathList">Email的檔案來源清單。</param>
        /// <param name="baseVm">BaseNavigationViewmodel。</param>
        public void SendAction(List<string> srcPathList, BaseNavigationViewModel baseVm)
        {
            // The GUID is copied onto baseVm before sending. SendFunc then writes baseVm.GUID into
            // the ServiceModel, and HotKeyEmailExport matches events against this GUID.
            baseVm.GUID = GUID;
            //把GUID賦值回來（在轉到cropping界面時，會將GUID置空。用來判斷是否需要自動存檔）

            //把檔案送出maill
            SendFunc(srcPathList, baseVm);
        }

        /// <summary>
        /// 是否可以點選擷取。
        /// </summary>
        /// <returns>bool值，判斷是否可以點選擷取。</returns>
        public override bool CaptrueButtonIsEnabled()
        {
            // Uses the same predicate as CaptureCommand's CanExecute, so the button and the
            // command stay consistent.
            return EmailNavigationViewModelService.CanCapture(this);
        }

  
        public override bool CanSend()
        {
            // Sending also requires at least one configured email option; with an empty
            // EmailOptionModels list, CanSend is false even when the base allows it.
            return base.CanSend() && EmailOptionModels.Count > 0;
        }

        /// <summary>
        /// 進行寄送檔案的動作。
        /// </summary>
        /// <param name="srcPathList">檔案來源清單。</param>
        /// <param name="baseVm">BaseNavigationViewmodel。</param> 
        public void SendFunc(List<string> srcPathList, BaseNavigationViewModel baseVm)
        {
            // The parameter is read from baseVm through an as-cast, so it is the caller's settings
            // and not necessarily this instance's EmailParameter.
            EmailParameterModel emailParameter = baseVm.NavigationParameter as EmailParameterModel;

            // The ServiceModel is built from baseVm's navigation and parameter plus the toolbar
            // parameter of the located EmailNavigationViewModel. If UpdateServiceModel on that
            // instance returns false, the method returns before anything is exported or mailed.
            EmailNavigationViewModel emailVm = ViewModelLocator.GetInstance().EmailNavigationViewModel;
            //建立配置檔
            ServiceModel serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(
                baseVm.Navigation, baseVm.NavigationParameter, emailVm.ToolBarParameter, "");
            //更新配置檔
            if (!emailVm.UpdateServiceModel(ref serviceModel))
                return;

            //配置檔GUID為頁面的GUID
            serviceModel.GUID = baseVm.GUID;

            // The chosen email key is kept in _emailKey so that the PDF path can send later from
            // HotKeyEmailExport.
            string emailKey = emailParameter.Email.EmailItem;
            _emailKey = emailKey;

                
            // For PDF, this method only starts the export and does not send. Mailing and folder
            // cleanup happen in HotKeyEmailExport when a successful export event arrives for this
            // GUID.
            if (emailParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF)
            {
                // The export result is not checked here; HotKeyEmailExport decides on success
                // through the event's IsExportSuccess flag.
                bool ret = ExportApplictionHelper.Instance.Export(srcPathList,serviceModel
                                                             , true, ViewModelLocator.GetInstance().VideoManagerViewModel
                                                             , ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR, true, false);
               
            }
            else
            {
            
                // Paths are added in the same order as srcPathList, so the i-th destination
                // corresponds to the i-th source page.
                List<string> dstPathList = new List<string>();
                //建立來源頁面的目標頁面
                string dstPath = String.Empty;
                foreach (string sourcePath in srcPathList)
                {
                    // Each destination is produced in the navigation's folder from the prefix,
                    // name format, output format and the ServiceModel's x and y DPI.
                    dstPath = IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatByPath(sourcePath,
                        serviceModel.CurrentNavigationFolderPath,
                        emailParameter.Prefix,
                        emailParameter.NameFormat.NameFormatMode,
                        emailParameter.OutputFormat.OutputFormatMode,
                        serviceModel.xDPI, serviceModel.yDPI);
                    dstPathList.Add(dstPath);
                }
                //將目標頁面加入folder
                foreach (string fileName in dstPathList)
                {
                    // Each converted file is announced to the folder view as an existing file, one
                    // publish per file.
                    FolderAddItemEventArg e = new FolderAddItemEventArg(null);
                    e.InitalizationWhenExistFile(fileName, true);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, e);
                }

                //寄送email
                Task.Factory.StartNew(() =>
                {
                    // The send runs on a thread-pool task and its EmailResult is discarded. The
                    // DeleteAll publish below runs right after the task starts, without waiting
                    // for the send to finish.
                    LanleVel.Controls.EmailManager.Models.EmailResult error = LanleVel.Controls.EmailManager.EmailHelper.Send(emailKey, dstPathList);
                });
                //清除folder的資料
                EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(null, new TempFileCollectionChangedEventArgs()
                {
                    Operation = SoltaRix.Enums.FolderView.OperationType.DeleteAll,
                });
            }
        }

        internal void HotKeyEmailExport(object arg1
                                       ,HotKeyEmailExportEventArgs arg2)
        {
            // Ignores events whose sender is null or whose text differs from this view model's
            // GUID, so only an export started for this page triggers a send.
            if (arg1 == null || arg1.ToString() != this.GUID)
            {
                return;
            }
            List<string> SendList = new List<string>();
            // When the export failed, nothing is sent and the captured pages are kept.
            if (arg2.IsExportSuccess != true)
            {
                return;
            }
            // The PDF export produces a single file, so the mail carries just the exported
            // DestPath.
            SendList.Add(arg2.DestPath);
            Task.Factory.StartNew(() =>
            {
                // Uses the key that SendFunc last stored, because the event arguments carry no
                // email key.
                LanleVel.Controls.EmailManager.Models.EmailResult error = LanleVel.Controls.EmailManager.EmailHelper.Send(_emailKey, SendList);
            });
            //清除folder的資料
            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(null, new TempFileCollectionChangedEventArgs()
            {
                Operation = SoltaRix.Enums.FolderView.OperationType.DeleteAll,
            });
        }


        #region Update NavigationParameter----------------------
        /// <summary>
        /// 更新NavigationParameter屬性的數據。
        /// 但原始EmailNavigationViewModel物件是從頁面中取得(也就是屬性中已帶有正常數據)。
        /// </summary>
        /// <param name="srcVm">要更新此Navigationviewmodel的EmailNavigationViewModel。</param>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            // Settings are copied from srcVm, but every option is looked up again in this
            // instance's own lists. This keeps the selected objects identical to the items the
            // view binds to.
            EmailNavigationViewModel emailVm = srcVm as EmailNavigationViewModel;
            GUID = emailVm.GUID;
          

            //child path
            EmailParameter.ChildPath = emailVm.EmailParameter.ChildPath;

            //Email
            EmailParameter.Email = EmailOptionModels.FirstOrDefault(s => s.EmailItem == emailVm.EmailParameter.Email.EmailItem);
            // If no option has the source's EmailItem, the first option is selected. The property
            // stays null only when EmailOptionModels is empty.
            if (EmailParameter.Email == null)
            {
                EmailParameter.Email = EmailOptionModels.FirstOrDefault();//預設為首項
            }
            if (EmailParameter.Email == null && EmailOptionModels.Count > 0) EmailParameter.Email= EmailOptionModels.First();

            //Edge Restore
            EmailParameter.EdgeRestore = emailVm.EmailParameter.EdgeRestore;


            //Cropping
            EmailParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode == emailVm.EmailParameter.Cropping.CroppingMode);

            //影像設定
            EmailParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(o => o.ImageSettingMode == emailVm.EmailParameter.ImageSetting.ImageSettingMode);

            //命名形式 
            EmailParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.NameFormatMode == emailVm.EmailParameter.NameFormat.NameFormatMode);

            //Output Format
            EmailParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == emailVm.EmailParameter.OutputFormat.OutputFormatMode);

            //Prefix
            EmailParameter.Prefix = emailVm.EmailParameter.Prefix;

            // Each of the four option lookups above yields null when no option has the source
            // mode. NavigationParameter then points at the same EmailParameter object, so later
            // edits to either are visible through both.
            NavigationParameter = EmailParameter;
        }

        //由方案的數據中獲取NAVIGATION屬性值，並將值更新到此物件中的NAVIGATION屬性。
        /// <summary>
        /// 更新NavigationParameter屬性的數據。
        /// 由外部取得數據模型，為真實數據類型的類別，並用此類型值，更新此類別
        /// 包含不屬於真實數據類型訂義，但屬於真實數據值的部份
        /// 例:Cropping的SelectedItem，不在真實數據類型「CroppingOptionModel」的成員，但因為為真實這個屬性也是一定要更新的。
        /// </summary>
        /// <param name="navigationValuesModel">數據模型的NavigationValuesModel。</param>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            //child path
            EmailParameter.ChildPath = navigationValuesModel.ChildPath;
            
            //Email
            EmailParameter.Email = EmailOptionModels.FirstOrDefault(s => s.EmailItem == navigationValuesModel.Email);
            // A saved email key that no longer exists falls back to the first option; with no
            // options at all, Email stays null.
            if (EmailParameter.Email == null)
            {
                EmailParameter.Email = EmailOptionModels.FirstOrDefault();//預設為首項
            }
            if (EmailParameter.Email == null && EmailOptionModels.Count > 0) EmailParameter.Email = EmailOptionModels.First();//預設為第一項
            

            //Edge Restore
            EmailParameter.EdgeRestore = navigationValuesModel.EdgeRestore;


            //Cropping
            EmailParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode.ToString() == navigationValuesModel.Cropping);

            //影像設定
            EmailParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(o => o.ImageSettingMode.ToString() == navigationValuesModel.ImageSetting);

            //命名形式 
            EmailParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.NameFormatMode.ToString() == navigationValuesModel.NameFormat);

            //Output Format
            EmailParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode.ToString() == navigationValuesModel.OutputFormat);

            //Prefix
            EmailParameter.Prefix = navigationValuesModel.Prefix;

            // The saved values store modes as text, so the lookups above compare each enum's
            // ToString with the stored string. A name that matches no mode leaves that property
            // null.
            NavigationParameter = EmailParameter;
        }
        #endregion
    }
}
