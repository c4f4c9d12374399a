/*
 * Pairs an image effect mode with an option entry; each set of the mode raises a change notice,
 * even when the value is unchanged.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// An image effect option.
    /// </summary>
    public class ImageSettingOptionModel : BaseOptionModel
    {
        private ImageSettingEnum imageSettingMode;

        public ImageSettingEnum ImageSettingMode
        {
            get { return imageSettingMode; }
            set
            {
                imageSettingMode = value;
                RaisePropertyChanged("ImageSettingMode");
            }
        }
    }
}
