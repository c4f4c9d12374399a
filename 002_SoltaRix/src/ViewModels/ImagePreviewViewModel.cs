using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The picture pane of the OCR window; its tools are locked while the window is busy.
    /// </summary>
    public class ImagePreviewViewModel : BaseViewModel
    {
        #region Fields

        private bool toolBtnsIsEnable = true;
        private bool defaultImageEnable = true;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Whether the pane's tool buttons can be used.
        /// </summary>
        public bool ToolBtnsIsEnable
        {
            get { return toolBtnsIsEnable; }
            set
            {
                toolBtnsIsEnable = value;
                RaisePropertyChanged("ToolBtnsIsEnable");
            }
        }

        /// <summary>
        /// Whether the picture shown when none is chosen can be used.
        /// </summary>
        public bool DefaultImageEnable
        {
            get { return defaultImageEnable; }
            set
            {
                defaultImageEnable = value;
                RaisePropertyChanged("DefaultImageEnable");
            }
        }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
        }

        protected override void RegisterLanguageHandle()
        {
        }

        #endregion Methods
    }
}
