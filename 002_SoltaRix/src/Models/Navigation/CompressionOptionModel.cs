using SoltaRix.Enums.SubWindows;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// A compression option of recordings and stop-motion videos.
    /// </summary>
    public class CompressionOptionModel : BaseOptionModel
    {
        private CompressionEnum compressionType;

        public CompressionEnum CompressionType
        {
            get { return compressionType; }
            set
            {
                compressionType = value;
                RaisePropertyChanged("CompressionType");
            }
        }
    }
}
