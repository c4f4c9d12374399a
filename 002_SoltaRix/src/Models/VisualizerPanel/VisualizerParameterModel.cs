/*
 * Extends NavigationParameterModel, which supplies the photo options, with two parallel groups of
 * four settings. For recording and again for stop motion, these are the output format, name
 * format, file-name prefix and compression. Each setter stores the value and raises a change
 * notice named after the property. Every field stays null until assigned, so code reading either
 * group has to allow for unset entries.
 */
using SoltaRix.Models.Navigation;

namespace SoltaRix.Models.VisualizerPanel
{
    /// <summary>
    /// The options of the visualizer: photo options (the navigation options), recording and
    /// stop-motion options.
    /// </summary>
    public class VisualizerParameterModel : NavigationParameterModel
    {
        /// <summary>
        /// The recording group starts here. Its four fields are separate from the stop-motion
        /// fields below, so setting one group leaves the other unchanged.
        /// </summary>
        private OutputFormatOptionModel outputFormatForVideo;

        public OutputFormatOptionModel OutputFormatForVideo
        {
            get { return outputFormatForVideo; }
            set
            {
                outputFormatForVideo = value;
                RaisePropertyChanged("OutputFormatForVideo");
            }
        }

        private NameFormatOptionModel recordNameFormat;

        public NameFormatOptionModel RecordNameFormat
        {
            get { return recordNameFormat; }
            set
            {
                recordNameFormat = value;
                RaisePropertyChanged("RecordNameFormat");
            }
        }

        private string prefixForVideo;

        public string PrefixForVideo
        {
            get { return prefixForVideo; }
            set
            {
                prefixForVideo = value;
                RaisePropertyChanged("PrefixForVideo");
            }
        }

        /// <summary>
        /// The notice string repeats the property's spelling exactly; a binding written with any
        /// other spelling would not be updated.
        /// </summary>
        private CompressionOptionModel curRecordCompresstionModel;

        public CompressionOptionModel CurRecordCompresstionModel
        {
            get { return curRecordCompresstionModel; }
            set
            {
                curRecordCompresstionModel = value;
                RaisePropertyChanged("CurRecordCompresstionModel");
            }
        }

        /// <summary>
        /// The stop-motion group starts here. It uses the same option model types as recording but
        /// in its own fields, so the two groups can hold different choices.
        /// </summary>
        private OutputFormatOptionModel stopMotionOutputFormat;

        public OutputFormatOptionModel StopMotionOutputFormat
        {
            get { return stopMotionOutputFormat; }
            set
            {
                stopMotionOutputFormat = value;
                RaisePropertyChanged("StopMotionOutputFormat");
            }
        }

        private NameFormatOptionModel nameFormatForSM;

        public NameFormatOptionModel NameFormatForSM
        {
            get { return nameFormatForSM; }
            set
            {
                nameFormatForSM = value;
                RaisePropertyChanged("NameFormatForSM");
            }
        }

        /// <summary>
        /// Like PrefixForVideo, this is a plain string with no check, so null or empty is kept as
        /// given.
        /// </summary>
        private string prefixForSM;

        public string PrefixForSM
        {
            get { return prefixForSM; }
            set
            {
                prefixForSM = value;
                RaisePropertyChanged("PrefixForSM");
            }
        }

        private CompressionOptionModel curSMCompression;

        public CompressionOptionModel CurSMCompression
        {
            get { return curSMCompression; }
            set
            {
                curSMCompression = value;
                RaisePropertyChanged("CurSMCompression");
            }
        }
    }
}
