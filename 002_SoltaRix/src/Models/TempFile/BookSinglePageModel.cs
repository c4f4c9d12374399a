/*
 * Holds the state of one page of a book spread or a cover so views can bind to it. Each property
 * setter stores its new value in the backing field and then calls RaisePropertyChanged with the
 * property's own name.
 */
using SoltaRix.Enums;
using SoltaRix.Models.Services;

namespace SoltaRix.Models.TempFile
{
    /// <summary>
    /// One page of a book spread, or a cover.
    /// </summary>
    public class BookSinglePageModel : BasePageModel
    {
        private BookPageType pageType;

        public BookPageType PageType
        {
            get { return pageType; }
            set
            {
                pageType = value;
                // The field is set before the notice, so any handler that reads PageType during
                // the notice sees the new value.
                RaisePropertyChanged("PageType");
            }
        }

        private CroppingEnum cropping;

        public CroppingEnum Cropping
        {
            get { return cropping; }
            set
            {
                // There is no equality check: each assignment raises the notice, even when the
                // value is unchanged.
                cropping = value;
                RaisePropertyChanged("Cropping");
            }
        }

        private string displayPath;

        /// <summary>
        /// Smaller copy shown in the strip.
        /// </summary>
        public string DisplayPath
        {
            get { return displayPath; }
            set
            {
                displayPath = value;
                RaisePropertyChanged("DisplayPath");
            }
        }

        private ServiceModel serviceDataContext;

        /// <summary>
        /// The capture the page came from.
        /// </summary>
        public ServiceModel ServiceDataContext
        {
            get { return serviceDataContext; }
            set
            {
                serviceDataContext = value;
                RaisePropertyChanged("ServiceDataContext");
            }
        }
    }
}
