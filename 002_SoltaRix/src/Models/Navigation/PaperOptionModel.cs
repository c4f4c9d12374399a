using SoltaRix.Models.VideoManager;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// A paper size option of book captures.
    /// </summary>
    public class PaperOptionModel : BaseOptionModel
    {
        private CropSize paperMode;

        public CropSize PaperMode
        {
            get { return paperMode; }
            set
            {
                paperMode = value;
                RaisePropertyChanged("PaperMode");
            }
        }
    }
}
