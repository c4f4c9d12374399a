using SoltaRix.OCR.ViewModels.SubViewModels;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The watermark dialog of the OCR window: it edits the toolbar's watermark instance, so a
    /// change applies as soon as it is made; Close ends the dialog.
    /// </summary>
    public class OCRWaterMarkSettingViewModel : BaseViewModel
    {
        #region attribute

        /// <summary>
        /// Closes the dialog (the parameter is the window).
        /// </summary>
        public ICommand CloseCommand { get; set; }

        private OCRWatermarkParameterModel watermark = new OCRWatermarkParameterModel();
        /// <summary>
        /// The watermark being edited.
        /// </summary>
        public OCRWatermarkParameterModel Watermark
        {
            get { return watermark; }
            set
            {
                watermark = value;
                RaisePropertyChanged("Watermark");
            }
        }

        private string watermarkText;
        /// <summary>
        /// Caption of the watermark's on/off box.
        /// </summary>
        public string WatermarkText
        {
            get { return watermarkText; }
            set { watermarkText = value; RaisePropertyChanged("WatermarkText"); }
        }

        private string okText;
        public string OkText
        {
            get { return okText; }
            set { okText = value; RaisePropertyChanged("OkText"); }
        }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            CloseCommand = new DelegateCommand<object>(obj => (obj as Window)?.Close());
        }

        protected override void RegisterLanguageHandle()
        {
            OkText = LanguageHelper.CurrentPackage["Key_WaterMark_Ok"];
            Title = WatermarkText = LanguageHelper.CurrentPackage["Key_WaterMark"];
        }

        #endregion
    }
}
