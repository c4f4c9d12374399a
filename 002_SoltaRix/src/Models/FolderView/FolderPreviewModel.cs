using SoltaRix.Models.TempFile;
using System.IO;

namespace SoltaRix.Models.FolderView
{
    /// <summary>
    /// A file of the folder list: the new name while it is renamed, its processing state, what
    /// can be done with it and a description of it.
    /// </summary>
    public class FolderPreviewModel : FileModel
    {
        private string folderPreviewItemKey;

        /// <summary>
        /// Key the capture that makes the file refers to it by.
        /// </summary>
        public string FolderPreviewItemKey
        {
            get { return folderPreviewItemKey; }
            set
            {
                folderPreviewItemKey = value;
                RaisePropertyChanged("FolderPreviewItemKey");
            }
        }

        private string newName;

        /// <summary>
        /// Name typed while renaming; the current name until one is typed.
        /// </summary>
        public string NewName
        {
            get { return newName ?? Name; }
            set
            {
                newName = value;
                RaisePropertyChanged("NewName");
            }
        }

        private long size;

        /// <summary>
        /// Size in bytes, as last read.
        /// </summary>
        public long Size
        {
            get { return size; }
            set
            {
                size = value;
                RaisePropertyChanged("Size");
            }
        }

        private string fileDescription;

        /// <summary>
        /// Name, size and time of the file, shown as its tip.
        /// </summary>
        public string FileDescription
        {
            get { return fileDescription; }
            set
            {
                fileDescription = value;
                RaisePropertyChanged("FileDescription");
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

        private bool isImage;

        public bool IsImage
        {
            get { return isImage; }
            set
            {
                isImage = value;
                RaisePropertyChanged("IsImage");
            }
        }

        private bool isEmail;

        /// <summary>
        /// Whether it can be sent by mail.
        /// </summary>
        public bool IsEmail
        {
            get { return isEmail; }
            set
            {
                isEmail = value;
                RaisePropertyChanged("IsEmail");
            }
        }

        private bool isPrint;

        /// <summary>
        /// Whether it can be printed.
        /// </summary>
        public bool IsPrint
        {
            get { return isPrint; }
            set
            {
                isPrint = value;
                RaisePropertyChanged("IsPrint");
            }
        }

        /// <summary>
        /// Builds FileDescription from the name, Size and the time the file was last written.
        /// </summary>
        public void SetFileDescription()
        {
            string size = Size >= 1024 * 1024
                ? (Size / 1024d / 1024d).ToString("0.##") + " MB"
                : (Size / 1024d).ToString("0.##") + " KB";
            string description = Name + "\n" + size;
            if (!string.IsNullOrEmpty(Path) && File.Exists(Path))
            {
                description += "\n" + File.GetLastWriteTime(Path).ToString("yyyy-MM-dd HH:mm:ss");
            }
            FileDescription = description;
        }
    }
}
