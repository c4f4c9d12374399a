using LanleVel.MVVM.Framework;

namespace SoltaRix.OCR.ViewModels.SubViewModels
{
    /// <summary>
    /// The watermark put on captures: whether it is on (the settings dialog edits this instance).
    /// </summary>
    public class OCRWatermarkParameterModel : ObservableObject
    {
        private bool isEnable;

        public bool IsEnable
        {
            get { return isEnable; }
            set
            {
                isEnable = value;
                RaisePropertyChanged("IsEnable");
            }
        }
    }
}
