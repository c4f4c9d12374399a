/*
 * Sets up the e-mail page's view model and runs its captures. The setup builds the option lists
 * and restores the saved choices under "Email_" keys, which WriteLastSetting writes back. A
 * capture runs in three steps. BeforeCapture makes the strip pages into the static lastPages, and
 * CaptureM turns the capture button off and takes the picture. AfterCapture then queues the shot
 * with those pages under a lock and starts the BackgroundWorker if it is idle. The worker drains
 * the queue first-in first-out, and its completion handler starts it again if shots are still
 * waiting. The queues are static, so every instance of the page shares them.
 */
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Static handlers of the e-mail page: shots are collected as pages in the temp-file strip,
    /// and Send mails the processed pages to the chosen recipient (EmailNavigationViewModel.SendAction).
    /// </summary>
    public class EmailNavigationViewModelService
    {
        #region Option lists

        /// <summary>
        /// The choices the e-mail page offers, as enum names in display order.
        /// </summary>
        private const string CroppingCollection = "None,Automatic,Multi,Custom";
        /// <summary>
        /// Read by InitailizedImageSetting, with ImageSettingEnum as the enum type of the list.
        /// </summary>
        private const string ImageSettingCollection = "FullColor,BlackAndWhiteDocument";
        /// <summary>
        /// Read by InitailizedOutputFormat, with OutputFormatEnum as the enum type of the list.
        /// </summary>
        private const string OutputFormatCollection = "JPG,PNG,BMP,PDF";

        #endregion

        #region Queues

        /// <summary>
        /// Strip pages made by the last BeforeCapture, taken by its AfterCapture.
        /// </summary>
        private static List<BasePageModel> lastPages = new List<BasePageModel>();

        /// <summary>
        /// Shots waiting for the worker, in capture order, with their strip pages.
        /// </summary>
        private static List<ServiceModel> waitProcessList = new List<ServiceModel>();
        /// <summary>
        /// Keyed by the same ServiceModel instances as waitProcessList. Every add, take and drop
        /// changes both together, under the lock on waitProcessList.
        /// </summary>
        private static Dictionary<ServiceModel, List<BasePageModel>> waitProcessPages = new Dictionary<ServiceModel, List<BasePageModel>>();

        #endregion

        #region Initialize

        /// <summary>
        /// Must run before the other Initialized methods, because they write into
        /// emailVm.EmailParameter, which is created here.
        /// </summary>
        public static void InitializedModel(EmailNavigationViewModel emailVm)
        {
            emailVm.Navigation = NavigationEnum.Email;
            emailVm.InitModel();
            emailVm.EmailParameter = new EmailParameterModel();
            // One EmailParameter instance is shared by the page, the toolbar and the temp-file
            // panel, so a choice made through any of them is seen by all.
            emailVm.NavigationParameter = emailVm.EmailParameter;
            emailVm.ToolBarParameter.NavigationParameterModel = emailVm.EmailParameter;
            emailVm.TempFileParameter.NavigationParameter = emailVm.EmailParameter;
            // Every shot becomes pages of the strip.
            emailVm.EmailParameter.Scan = new ScanOptionModel() { ScanMode = ScanEnum.Multiple };

            // Each view model gets its own worker, but the queues it drains are static and shared.
            emailVm.ImageProcessThread = new BackgroundWorker();
            emailVm.ImageProcessThread.DoWork += ImageProcessThread_DoWork;
            emailVm.ImageProcessThread.WorkerSupportsCancellation = true;
            // Runs again when a shot was queued while the worker was finishing.
            emailVm.ImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                // The IsBusy check matters because calling RunWorkerAsync on a busy
                // BackgroundWorker throws InvalidOperationException. No restart happens while the
                // software is closing.
                if (waitProcessList.Count > 0 && !CommoMainViewModelService.SoftClosing && !emailVm.ImageProcessThread.IsBusy)
                {
                    emailVm.IsImageProcess = true;
                    emailVm.ImageProcessThread.RunWorkerAsync(emailVm);
                }
            };
        }

        public static void InitializedCropping(EmailNavigationViewModel emailVm)
        {
            // The list entries follow the order of the names in CroppingCollection.
            emailVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(CroppingCollection);
            IocContainer.Resolve<IOptionContent>().GetAutomaticDesktopCroppingByConfig(emailVm.CroppingOptionModels);
            // Restores the crop choice saved under "Email_Crop", the key WriteLastSetting writes.
            emailVm.EmailParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(emailVm.CroppingOptionModels, "Email_Crop");
        }

        /// <summary>
        /// The recipients are the e-mail settings the user made; the saved one is chosen again.
        /// </summary>
        public static void InitializedEmail(EmailNavigationViewModel emailVm)
        {
            emailVm.EmailOptionModels = new ObservableCollection<EmailOptionModel>();
            try
            {
                // If reading the names fails, the error is logged. The list keeps whatever was
                // added before the failure, and it may be empty.
                foreach (string emailName in LanleVel.Controls.EmailManager.EmailHelper.GetEmailNameCollection())
                {
                    emailVm.EmailOptionModels.Add(new EmailOptionModel() { EmailItem = emailName, DisplayName = emailName });
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            string savedEmail = LastSettingHelper.ReadValue<string>("Email_Email");
            // A saved name that is no longer listed falls back to the first entry, and an empty
            // list gives null. For example, if "Work" was saved but only "Home" exists, "Home" is
            // chosen. WriteLastSetting skips "Email_Email" when the choice is null.
            emailVm.EmailParameter.Email = emailVm.EmailOptionModels.FirstOrDefault(s => s.EmailItem == savedEmail) ?? emailVm.EmailOptionModels.FirstOrDefault();
        }

        public static void InitailizedEdgeRestore(EmailNavigationViewModel emailVm)
        {
            // Both flags are read from the keys WriteLastSetting writes for them.
            emailVm.EmailParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>("Email_Edgerestore");
            emailVm.EmailParameter.AutoRotate = LastSettingHelper.ReadValue<bool>("Email_AutoRotate");
        }

        public static void InitailizedImageSetting(EmailNavigationViewModel emailVm)
        {
            emailVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(ImageSettingCollection);
            emailVm.EmailParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(emailVm.ImageSettingOptionModels, "Email_Effect");
        }

        public static void InitailizedPrefix(EmailNavigationViewModel emailVm)
        {
            emailVm.EmailParameter.Prefix = LastSettingHelper.ReadValue<string>("Email_Prefix");
            // When no prefix has been saved, the default "IMG_" is used.
            if (string.IsNullOrEmpty(emailVm.EmailParameter.Prefix))
                emailVm.EmailParameter.Prefix = "IMG_";
        }

        public static void InitailizedOutputFormat(EmailNavigationViewModel emailVm)
        {
            emailVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(OutputFormatCollection);
            emailVm.EmailParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(emailVm.OutputFormatOptionModels, "Email_Output");
        }

        public static void InitailizedNameFormat(EmailNavigationViewModel emailVm)
        {
            emailVm.NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
            emailVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" });
            emailVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" });
            // Only two naming modes are offered, serial number and date-time. The saved one comes
            // from "Email_Names".
            emailVm.EmailParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(emailVm.NameFormatOptionModels, "Email_Names");
        }

        #endregion

        #region Commands

        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            EmailNavigationViewModel emailVm = obj.Parameter as EmailNavigationViewModel;
            // Nothing is published for a change made while IsHotKey is set, or when no crop is
            // chosen.
            if (emailVm == null || emailVm.IsHotKey || emailVm.EmailParameter.Cropping == null)
                return;
            // Listeners receive the new crop mode with a null sender.
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs()
            {
                Cropping = emailVm.EmailParameter.Cropping.CroppingMode
            });
        }

        /// <summary>
        /// Send: mails the processed pages of the strip.
        /// </summary>
        public static void Email(object obj)
        {
            EmailNavigationViewModel emailVm = obj as EmailNavigationViewModel;
            if (emailVm == null)
                return;
            // Sends the view model's export list through its own SendAction.
            emailVm.SendAction(emailVm.GetExportList(), emailVm);
        }

        public static bool CanEmail(object arg)
        {
            EmailNavigationViewModel emailVm = arg as EmailNavigationViewModel;
            // A null or unrelated argument leaves the Send command disabled.
            return emailVm != null && emailVm.CanSend();
        }

        public static void ButtonCapture(object obj)
        {
            EmailNavigationViewModel emailVm = obj as EmailNavigationViewModel;
            if (emailVm == null)
                return;
            // The capture is started with the page's navigation, its parameters and the toolbar
            // parameters.
            emailVm.ExcuteAction(emailVm.Navigation, emailVm.EmailParameter, emailVm.ToolBarParameter);
        }

        public static bool CanCapture(object arg)
        {
            EmailNavigationViewModel emailVm = arg as EmailNavigationViewModel;
            if (emailVm == null)
                return false;
            // Both must hold. CaptureButtonIsEnable is false from CaptureM until AfterCapture
            // turns it back on.
            return emailVm.CaptureButtonIsEnable && emailVm.CaptureButtonCanIsEnable();
        }

        #endregion

        #region Capture

        /// <summary>
        /// One strip page per crop of the shot.
        /// </summary>
        public static bool BeforeCapture(ServiceModel service, EmailNavigationViewModel emailVm)
        {
            try
            {
                // UpdateServiceModel takes service by ref and may replace it. A false result stops
                // the capture before any pages are made.
                if (!emailVm.UpdateServiceModel(ref service))
                    return false;
                // The crop rectangles are set on the service before the strip pages are created
                // from it.
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);
                // A new list each time, so the list a previous AfterCapture queued is never
                // changed by a later shot.
                lastPages = new List<BasePageModel>();
                DocumentNavigationViewModelService.CreateStripPages(emailVm, service, lastPages);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the picture; the capture button stays off until AfterCapture.
        /// </summary>
        public static bool CaptureM(ServiceModel serviceModel, EmailNavigationViewModel emailVm)
        {
            // The button is turned off on the UI thread before the picture is taken.
            ApplicationHelper.Invoke(() =>
            {
                emailVm.CaptureButtonIsEnable = false;
            });
            // The picture is written to SrcPath by the main device scene's current device. The
            // return value tells whether the capture worked.
            return emailVm.VideoManager.CaptureM(serviceModel.SrcPath, emailVm.VideoManager.MainDeviceScene.CurrentDevice);
        }

        /// <summary>
        /// Queues the shot for the worker; without a picture its pages are ended empty. The
        /// capture button comes back in every case.
        /// </summary>
        public static void AfterCapture(ServiceModel service, EmailNavigationViewModel emailVm)
        {
            // Copied to a local at once, so the lambdas below use this shot's pages even if
            // another BeforeCapture replaces lastPages.
            List<BasePageModel> pages = lastPages;
            try
            {
                // A null service means no picture was taken. Its pages are ended as complete and
                // not processing, and nothing is queued.
                if (service == null)
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        foreach (BasePageModel page in pages)
                        {
                            page.IsProcessing = false;
                            page.IsProcessComplate = true;
                        }
                    });
                    return;
                }
                ApplicationHelper.Invoke(() =>
                {
                    // This lock is shared with the worker and DeleteImageFormWaitProcess, so the
                    // list and the dictionary never disagree for them.
                    lock (waitProcessList)
                    {
                        waitProcessList.Add(service);
                        waitProcessPages.Add(service, pages);
                    }
                    // A running worker picks the new shot up from the queue.
                    if (!emailVm.ImageProcessThread.IsBusy)
                    {
                        emailVm.IsImageProcess = true;
                        emailVm.ImageProcessThread.RunWorkerAsync(emailVm);
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // Runs in the finally block, so it also runs after the early return and after
                // exceptions. InvalidateRequerySuggested makes WPF ask CanCapture again.
                ApplicationHelper.BeginInvoke(() =>
                {
                    emailVm.CaptureButtonIsEnable = true;
                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }

        /// <summary>
        /// Crops and processes each queued shot into its strip pages, as the document page does.
        /// </summary>
        private static void ImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // The loop ends when the queue is empty or the software is closing.
            EmailNavigationViewModel emailVm = e.Argument as EmailNavigationViewModel;
            while (!CommoMainViewModelService.SoftClosing)
            {
                ServiceModel serviceModel;
                List<BasePageModel> pageModels;
                // Only taking the shot is locked. Processing runs outside the lock, so
                // AfterCapture can queue new shots meanwhile.
                lock (waitProcessList)
                {
                    if (waitProcessList.Count == 0)
                        break;
                    // First in, first out: with shots A then B queued, A is processed first.
                    serviceModel = waitProcessList[0];
                    waitProcessList.RemoveAt(0);
                    pageModels = waitProcessPages[serviceModel];
                    waitProcessPages.Remove(serviceModel);
                }
                // The crop and image processing is done by the document page's service.
                DocumentNavigationViewModelService.ProcessStripShot(serviceModel, pageModels, emailVm.VideoManager);
            }
            // Turned off only after the queue is empty. RunWorkerCompleted may then start the
            // worker again.
            ApplicationHelper.Invoke(() =>
            {
                emailVm.IsImageProcess = false;
            });
        }

        /// <summary>
        /// Drops deleted shots that are still waiting for processing.
        /// </summary>
        public static void DeleteImageFormWaitProcess(List<string> deletePaths)
        {
            lock (waitProcessList)
            {
                // ToList copies the matches first, so removing from waitProcessList inside the
                // loop is allowed. Shots already taken by the worker are not affected.
                foreach (ServiceModel serviceModel in waitProcessList.Where(s => deletePaths.Contains(s.SrcPath)).ToList())
                {
                    waitProcessList.Remove(serviceModel);
                    waitProcessPages.Remove(serviceModel);
                    // A dropped shot leaves the shots in processing.
                    SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                }
            }
        }

        #endregion

        #region Write last setting

        /// <summary>
        /// Saves the e-mail page's choices under the "Email_" keys its Initialized methods read.
        /// </summary>
        public static void WriteLastSetting()
        {
            // Uses the locator's e-mail view model, not a parameter. Cropping, ImageSetting,
            // OutputFormat and NameFormat are read without a null check.
            EmailNavigationViewModel emailVm = ViewModelLocator.GetInstance().EmailNavigationViewModel;
            LastSettingHelper.WriteValue("Email_Crop", emailVm.EmailParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Email_Effect", emailVm.EmailParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Email_Output", emailVm.EmailParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Email_Prefix", emailVm.EmailParameter.Prefix);
            LastSettingHelper.WriteValue("Email_Names", emailVm.EmailParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Email_Edgerestore", emailVm.EmailParameter.EdgeRestore);
            LastSettingHelper.WriteValue("Email_AutoRotate", emailVm.EmailParameter.AutoRotate);
            if (emailVm.EmailParameter.Email != null)
                LastSettingHelper.WriteValue("Email_Email", emailVm.EmailParameter.Email.EmailItem);
            LastSettingHelper.WriteValue("Email_Path", emailVm.FolderParameter.CurrentFolderPath);
            // The watermark and sub-camera settings are written under the same "Email_" prefix.
            emailVm.WriteWatermarkAndSubCamera("Email_");
        }

        #endregion
    }
}
