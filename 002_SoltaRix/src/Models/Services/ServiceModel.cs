using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Enums.VP;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.Navigation;
using SoltaRix.OCR.ViewModels.SubViewModels;
using System;
using System.Collections.Generic;
using System.Windows;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// Everything one capture needs from its start to its files: the navigation and its options,
    /// the source, temporary and final paths, and the native images in between (released by
    /// Dispose; the paths stay).
    /// </summary>
    public class ServiceModel : IDisposable
    {
        public NavigationEnum Navigation { get; set; }

        /// <summary>
        /// Key of the page that made the capture.
        /// </summary>
        public string GUID { get; set; }

        /// <summary>
        /// Sub folder of the temporary files.
        /// </summary>
        public string ChildPath { get; set; }

        /// <summary>
        /// Folder the results go to.
        /// </summary>
        public string CurrentNavigationFolderPath { get; set; }

        public ServiceOutputImageModel OutputInfo { get; set; } = new ServiceOutputImageModel();

        public ServiceCroppingModel CroppingModel { get; set; } = new ServiceCroppingModel();

        /// <summary>
        /// Crop of the face camera image.
        /// </summary>
        public ServiceCroppingModel SubCroppingModel { get; set; } = new ServiceCroppingModel();

        public OCRWatermarkParameterModel WatermarkParameter { get; set; } = new OCRWatermarkParameterModel();

        public ScanEnum ScanModel { get; set; }

        public BarcodeScanEnum BarcodeScanModel { get; set; }

        public BarCodeFormatEnum BarcodeType { get; set; }

        public IDCardTypeOptionModel IdentityFormat { get; set; }

        public CompressionEnum CompressionType { get; set; }

        public CaptureType captureType { get; set; }

        /// <summary>
        /// Area of an area capture.
        /// </summary>
        public Int32Rect AreaCaptureRect { get; set; }

        /// <summary>
        /// Recognition language, by the name the OCR takes.
        /// </summary>
        public string Language { get; set; }

        public bool IsEdgeRestore { get; set; }

        public bool IsAutoRotate { get; set; }

        public bool IsManualCropping { get; set; }

        public bool IsPunchHoleRemoval { get; set; }

        public bool IsUseIHQC { get; set; }

        public bool IsCaptureWithAnnotation { get; set; }

        /// <summary>
        /// Result kept out of the file list (stop motion).
        /// </summary>
        public bool IsHideInList { get; set; }

        /// <summary>
        /// Whether the result is an image file.
        /// </summary>
        public bool IsImage { get; set; }

        /// <summary>
        /// Rotation of the preview in degrees.
        /// </summary>
        public int VideoAngle { get; set; }

        public int xDPI { get; set; }

        public int yDPI { get; set; }

        public double SubCameraTopX { get; set; }

        public double SubCameraTopY { get; set; }

        /// <summary>
        /// Captured source image.
        /// </summary>
        public string SrcPath { get; set; }

        public string SubCameraSrcPath { get; set; }

        /// <summary>
        /// Native source image.
        /// </summary>
        public IntPtr Src { get; set; }

        /// <summary>
        /// Native processed images, one per crop.
        /// </summary>
        public List<IntPtr> DstList { get; set; } = new List<IntPtr>();

        /// <summary>
        /// Temporary processed files, one per crop.
        /// </summary>
        public List<string> DstPathList { get; set; } = new List<string>();

        public List<string> DisplayPathList { get; set; } = new List<string>();

        /// <summary>
        /// Left and right page of a book spread.
        /// </summary>
        public List<string> BookPagePathList { get; set; } = new List<string>();

        /// <summary>
        /// Final file of a multi-page output.
        /// </summary>
        public string DstPath { get; set; }

        public string ExcelName { get; set; }

        public string MultiCroppingFileName { get; set; }

        /// <summary>
        /// Releases the native source and processed images.
        /// </summary>
        public void Dispose()
        {
            if (Src != IntPtr.Zero)
            {
                CmImageHelper.mcvReleaseImage(Src);
                Src = IntPtr.Zero;
            }
            for (int i = 0; i < DstList.Count; i++)
            {
                if (DstList[i] != IntPtr.Zero)
                {
                    CmImageHelper.mcvReleaseImage(DstList[i]);
                    DstList[i] = IntPtr.Zero;
                }
            }
        }
    }
}
