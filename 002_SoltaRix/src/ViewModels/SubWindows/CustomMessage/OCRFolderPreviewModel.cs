using SoltaRix.Helpers;
using SoltaRix.Models.TempFile;

namespace SoltaRix.ViewModels.SubWindows.CustomMessage
{
    /// <summary>
    /// A file of the OCR window's folder list.
    /// </summary>
    public class OCRFolderPreviewModel : FileModel
    {
        private string newName;

        /// <summary>
        /// Name typed while renaming.
        /// </summary>
        public string NewName
        {
            get { return newName; }
            set
            {
                newName = value;
                RaisePropertyChanged("NewName");
            }
        }

        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private bool isEditable;

        /// <summary>
        /// Whether the name is being edited.
        /// </summary>
        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                isEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

        private bool isProcessing;

        public bool IsProcessing
        {
            get { return isProcessing; }
            set
            {
                isProcessing = value;
                RaisePropertyChanged("IsProcessing");
            }
        }

        /// <summary>
        /// Whether the file is a picture, by its extension.
        /// </summary>
        public bool IsImage
        {
            get { return FileTypeHelper.CheckImage(Path); }
        }
    }
}
