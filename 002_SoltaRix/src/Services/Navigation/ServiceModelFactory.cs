using System.Collections.Generic;
using System.Linq;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.JsonModel;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.VideoManager;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Builds the service model of a capture from the page's options and the main camera, and
    /// fills its crop rectangles (preview coordinates) from the camera SDK or the frames drawn
    /// on the preview.
    /// </summary>
    public class ServiceModelFactory : IServiceModelFactory
    {
        #region IServiceModelFactory
        /// <summary>
        /// Copies the page options (output, naming, effect, cropping, scan, language, page
        /// processing) and the tool bar state (manual crop, angle, watermark) into a new model,
        /// with the main camera's DPI and the PDF compression of the settings. The folder and
        /// GUID are left to the page's UpdateServiceModel.
        /// </summary>
        public ServiceModel CreateServiceModel(NavigationEnum navigation, NavigationParameterModel navigationParameter, ToolBarParameterModel toolBarParameter, string childPath)
        {
            ServiceModel serviceModel = new ServiceModel();
            serviceModel.Navigation = navigation;
            serviceModel.ChildPath = !string.IsNullOrEmpty(childPath) ? childPath : navigationParameter?.ChildPath;

            if (navigationParameter != null)
            {
                if (navigationParameter.OutputFormat != null)
                    serviceModel.OutputInfo.OutputFormat = navigationParameter.OutputFormat.OutputFormatMode;
                if (navigationParameter.NameFormat != null)
                    serviceModel.OutputInfo.NameFormat = navigationParameter.NameFormat.NameFormatMode;
                if (navigationParameter.ImageSetting != null)
                    serviceModel.OutputInfo.ImageSetting = navigationParameter.ImageSetting.ImageSettingMode;
                serviceModel.OutputInfo.Prefix = navigationParameter.Prefix;
                if (navigationParameter.Cropping != null)
                    serviceModel.CroppingModel.Cropping = navigationParameter.Cropping.CroppingMode;
                if (navigationParameter.Scan != null)
                    serviceModel.ScanModel = navigationParameter.Scan.ScanMode;
                if (navigationParameter.BarcodeScan != null)
                    serviceModel.BarcodeScanModel = navigationParameter.BarcodeScan.ScanMode;
                if (navigationParameter.SelectLanguageOption != null)
                    serviceModel.Language = navigationParameter.SelectLanguageOption.DisplayName;
                serviceModel.IsEdgeRestore = navigationParameter.EdgeRestore;
                serviceModel.IsAutoRotate = navigationParameter.AutoRotate;
                serviceModel.IsPunchHoleRemoval = navigationParameter.PunchHoleRemovalIsChecked;

                BarcodeParameterModel barcodeParameter = navigationParameter as BarcodeParameterModel;
                if (barcodeParameter != null && barcodeParameter.BarcodeFormat != null)
                    serviceModel.BarcodeType = barcodeParameter.BarcodeFormat.BarCodeFormat;
                IDCardParameterModel idCardParameter = navigationParameter as IDCardParameterModel;
                if (idCardParameter != null)
                    serviceModel.IdentityFormat = idCardParameter.SelectedIDCardType;
                VisitorParameterModel visitorParameter = navigationParameter as VisitorParameterModel;
                if (visitorParameter != null)
                    serviceModel.IdentityFormat = visitorParameter.SelectedIDCardType;
                // The STR identity tickets are read with the SDK's ID card (IDCARD) or passport (PCN)
                // template, as STRNavigationViewModel lists them.
                STRParameterModel strParameter = navigationParameter as STRParameterModel;
                if (strParameter != null && strParameter.TicketType != null)
                    serviceModel.IdentityFormat = ViewModelLocator.GetInstance().IIDCardRecogniseService.GetIDCardTemplates()
                        .FirstOrDefault(t => t.IDCardTypeMode == (strParameter.TicketType.TicketType == TicketTypeEnum.Passport ? IDCardTypeEnum.PCN : IDCardTypeEnum.IDCARD));
            }

            if (toolBarParameter != null)
            {
                serviceModel.IsManualCropping = toolBarParameter.IsManualCropping;
                serviceModel.VideoAngle = toolBarParameter.Angle;
                if (toolBarParameter.Watermark != null)
                    serviceModel.WatermarkParameter = toolBarParameter.Watermark;
            }

            MainDeviceScene mainScene = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene;
            int dpi = ViewModelLocator.GetInstance().IVideoManagerService.GetCurrentDPI(mainScene.CurrentDevice);
            serviceModel.xDPI = dpi;
            serviceModel.yDPI = dpi;

            // Searchable and text PDFs use the compression chosen for recognised PDFs, which
            // includes turning IHQC off; image PDFs the one for image PDFs.
            SettingsViewModel settingsVm = ViewModelLocator.GetInstance().SettingsViewModel;
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF_Searchable || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF_Text)
            {
                serviceModel.CompressionType = settingsVm.SelectPDFSearchCompression.CompressionType;
                serviceModel.IsUseIHQC = true;
            }
            else
            {
                serviceModel.CompressionType = settingsVm.SelectPDFImageCompression.CompressionType;
            }
            return serviceModel;
        }

        /// <summary>
        /// One rectangle per page to cut out. No cropping and the drawn frame modes take the
        /// frame (or the whole preview); the automatic modes take the rectangles the camera SDK
        /// found on the preview, or the whole preview when it found none. The barcode and URL
        /// frames of the page are copied for the barcode page, which crops to them.
        /// </summary>
        public void SetCroppingRect(ServiceModel serviceModel)
        {
            MainDeviceScene mainScene = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene;
            ServiceCroppingModel croppingModel = serviceModel.CroppingModel;
            CopyFramesOfPage(croppingModel);

            List<MRectR> rects = new List<MRectR>();
            switch (croppingModel.Cropping)
            {
                case CroppingEnum.None:
                    rects.Add(GetWholeRect(mainScene.CurrentPreviewResolution));
                    break;
                case CroppingEnum.SelfDefined:
                case CroppingEnum.Custom:
                    if (ImageProcessHelper.HasCorners(croppingModel))
                        rects.Add(ImageProcessHelper.RectFromCorners(ImageProcessHelper.GetCorners(croppingModel)));
                    else
                        rects.Add(GetWholeRect(mainScene.CurrentPreviewResolution));
                    break;
                default:
                    rects.AddRange(ViewModelLocator.GetInstance().IVideoManagerService.GetCroppingPosFromPreview(mainScene.CurrentDevice));
                    if (rects.Count == 0)
                        rects.Add(GetWholeRect(mainScene.CurrentPreviewResolution));
                    break;
            }
            croppingModel.ListRect = rects;
        }

        /// <summary>
        /// Crop of the face camera picture. Automatic: the faces the camera SDK found on the face
        /// camera preview (portrait cropping); isRemove tells whether one was found. Otherwise the
        /// whole picture is kept.
        /// </summary>
        public void SetSubCroppingRect(ServiceModel serviceModel, bool isAutomatic, ref bool isRemove)
        {
            SubDevice subDevice = ViewModelLocator.GetInstance().VideoManagerViewModel.SubDevice;
            ServiceCroppingModel subCropping = serviceModel.SubCroppingModel;
            List<MRectR> rects = new List<MRectR>();
            if (isAutomatic)
            {
                subCropping.Cropping = CroppingEnum.Portrait;
                rects.AddRange(ViewModelLocator.GetInstance().IVideoManagerService.GetCroppingPosFromPreview(subDevice.CurrentDevice));
            }
            else
            {
                subCropping.Cropping = CroppingEnum.None;
                rects.Add(GetWholeRect(subDevice.CurrentResolution));
            }
            subCropping.ListRect = rects;
            isRemove = rects.Count > 0;
        }
        #endregion

        #region Private
        /// <summary>
        /// The custom cropping, barcode and URL frames drawn on the preview of the page that
        /// captures.
        /// </summary>
        private static void CopyFramesOfPage(ServiceCroppingModel croppingModel)
        {
            BaseNavigationViewModel page = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel?.SelectedNavigation;
            VideoParameterModel videoParameter = page?.VideoParameter;
            if (videoParameter == null)
                return;
            croppingModel.CroppingLeftTopPointX = videoParameter.CroppingLeftTopPointX;
            croppingModel.CroppingLeftTopPointY = videoParameter.CroppingLeftTopPointY;
            croppingModel.CroppingRightTopPointX = videoParameter.CroppingRightTopPointX;
            croppingModel.CroppingRightTopPointY = videoParameter.CroppingRightTopPointY;
            croppingModel.CroppingRightBottomPointX = videoParameter.CroppingRightBottomPointX;
            croppingModel.CroppingRightBottomPointY = videoParameter.CroppingRightBottomPointY;
            croppingModel.CroppingLeftBottomPointX = videoParameter.CroppingLeftBottomPointX;
            croppingModel.CroppingLeftBottomPointY = videoParameter.CroppingLeftBottomPointY;
            croppingModel.BarcodeLeftTopPointX = videoParameter.BarcodeLeftTopPointX;
            croppingModel.BarcodeLeftTopPointY = videoParameter.BarcodeLeftTopPointY;
            croppingModel.BarcodeRightTopPointX = videoParameter.BarcodeRightTopPointX;
            croppingModel.BarcodeRightTopPointY = videoParameter.BarcodeRightTopPointY;
            croppingModel.BarcodeRightBottomPointX = videoParameter.BarcodeRightBottomPointX;
            croppingModel.BarcodeRightBottomPointY = videoParameter.BarcodeRightBottomPointY;
            croppingModel.BarcodeLeftBottomPointX = videoParameter.BarcodeLeftBottomPointX;
            croppingModel.BarcodeLeftBottomPointY = videoParameter.BarcodeLeftBottomPointY;
            croppingModel.CroppingUrlAccessLeftTopPointX = videoParameter.CroppingUrlAccessLeftTopPointX;
            croppingModel.CroppingUrlAccessLeftTopPointY = videoParameter.CroppingUrlAccessLeftTopPointY;
            croppingModel.CroppingUrlAccessRightBottomPointX = videoParameter.CroppingUrlAccessRightBottomPointX;
            croppingModel.CroppingUrlAccessRightBottomPointY = videoParameter.CroppingUrlAccessRightBottomPointY;
        }

        /// <summary>
        /// The whole picture of the given size; empty when the size is not known.
        /// </summary>
        private static MRectR GetWholeRect(ResolutionModel resolution)
        {
            float width = resolution != null ? resolution.Width : 0;
            float height = resolution != null ? resolution.Height : 0;
            return new MRectR
            {
                m_fCenterX = width / 2,
                m_fCenterY = height / 2,
                m_fWidth = width,
                m_fHeight = height,
                m_fAngle = 0
            };
        }
        #endregion
    }
}
