/*
 * Pairs the left and right BookSinglePageModel of one captured spread with two flags, one for
 * export selection and one for the shown state. Each setter raises a change notice named after its
 * property. Both pages are null until assigned, so code reading LeftPage or RightPage has to allow
 * for null.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.TempFile
{
    /// <summary>
    /// A captured book spread: its left and right page.
    /// </summary>
    public class BookPageModel : ObservableObject
    {
        private BookSinglePageModel leftPage;

        public BookSinglePageModel LeftPage
        {
            get { return leftPage; }
            set
            {
                leftPage = value;
                RaisePropertyChanged("LeftPage");
            }
        }

        private BookSinglePageModel rightPage;

        public BookSinglePageModel RightPage
        {
            get { return rightPage; }
            set
            {
                rightPage = value;
                RaisePropertyChanged("RightPage");
            }
        }

        /// <summary>
        /// Unlike the multiple-scan page, this flag starts false, so a new spread is not checked
        /// for export.
        /// </summary>
        private bool isExportChecked;

        public bool IsExportChecked
        {
            get { return isExportChecked; }
            set
            {
                isExportChecked = value;
                RaisePropertyChanged("IsExportChecked");
            }
        }

        private bool beamChecked;

        /// <summary>
        /// Whether the spread is the one shown.
        /// </summary>
        public bool BeamChecked
        {
            get { return beamChecked; }
            set
            {
                beamChecked = value;
                RaisePropertyChanged("BeamChecked");
            }
        }
    }
}
