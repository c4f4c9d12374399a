/*
 * Adds two things to BasePageModel: an export check flag and the visibility of its check box, each
 * raising a change notice when set.
 */
using System.Windows;

namespace SoltaRix.Models.TempFile
{
    /// <summary>
    /// A page of a multiple scan, which can be checked for export.
    /// </summary>
    public class MultiPageModel : BasePageModel
    {
        /// <summary>
        /// If never set, this is Visibility.Visible, the enum's zero value.
        /// </summary>
        private Visibility exportCheckedVisibility;

        public Visibility ExportCheckedVisibility
        {
            get { return exportCheckedVisibility; }
            set
            {
                exportCheckedVisibility = value;
                RaisePropertyChanged("ExportCheckedVisibility");
            }
        }

        /// <summary>
        /// Starts true, so each new page is checked for export.
        /// </summary>
        private bool isExportChecked = true;

        public bool IsExportChecked
        {
            get { return isExportChecked; }
            set
            {
                isExportChecked = value;
                RaisePropertyChanged("IsExportChecked");
            }
        }
    }
}
