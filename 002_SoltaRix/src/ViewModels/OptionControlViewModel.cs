using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using System.Collections.ObjectModel;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The options pane of the OCR window: the output format of the recognised text; the pane
    /// is locked while the window is busy.
    /// </summary>
    public class OptionControlViewModel : BaseViewModel
    {
        #region Fields

        private bool optionIsEnable = true;
        private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModels;
        private OutputFormatOptionModel selectOutputFormat;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Whether the options can be changed.
        /// </summary>
        public bool OptionIsEnable
        {
            get { return optionIsEnable; }
            set
            {
                optionIsEnable = value;
                RaisePropertyChanged("OptionIsEnable");
            }
        }

        /// <summary>
        /// The output formats of recognised text.
        /// </summary>
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModels
        {
            get { return outputFormatOptionModels; }
            set
            {
                outputFormatOptionModels = value;
                RaisePropertyChanged("OutputFormatOptionModels");
            }
        }

        /// <summary>
        /// The output format chosen.
        /// </summary>
        public OutputFormatOptionModel SelectOutputFormat
        {
            get { return selectOutputFormat; }
            set
            {
                selectOutputFormat = value;
                RaisePropertyChanged("SelectOutputFormat");
            }
        }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
            OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>("Word,Excel,PDF_Searchable,Text");
            SelectOutputFormat = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModels, "OCR_OutputFormat");
        }

        protected override void InitializedCommand()
        {
        }

        protected override void RegisterLanguageHandle()
        {
            foreach (OutputFormatOptionModel option in OutputFormatOptionModels)
                option.DisplayName = LanguageSetHelper.GetLanguage(option.DisplayKey);
        }

        /// <summary>
        /// Keeps the output format chosen.
        /// </summary>
        public void WriteLastSetting()
        {
            if (SelectOutputFormat != null)
                LastSettingHelper.WriteValue("OCR_OutputFormat", SelectOutputFormat.OutputFormatMode);
        }

        #endregion Methods
    }
}
