/*
 * Holds one visitor-list row as separate date, time, name and notes strings plus the merged image
 * file. Each setter raises a change notice named after its property. All the strings and ImageFile
 * stay null until assigned.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.TempFile
{
    /// <summary>
    /// A row of the visitor list: the recognised visitor and the merged image.
    /// </summary>
    public class VisitorRecogModel : ObservableObject
    {
        /// <summary>
        /// Date and Time are kept as text, not as a DateTime, so no parsing or validation is
        /// applied to them here.
        /// </summary>
        private string date;

        public string Date
        {
            get { return date; }
            set
            {
                date = value;
                RaisePropertyChanged("Date");
            }
        }

        private string time;

        public string Time
        {
            get { return time; }
            set
            {
                time = value;
                RaisePropertyChanged("Time");
            }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        private string notes;

        public string Notes
        {
            get { return notes; }
            set
            {
                notes = value;
                RaisePropertyChanged("Notes");
            }
        }

        private FileModel imageFile;

        public FileModel ImageFile
        {
            get { return imageFile; }
            set
            {
                imageFile = value;
                RaisePropertyChanged("ImageFile");
            }
        }

        /// <summary>
        /// Starts true, so a new row begins with its name locked until something sets this to
        /// false.
        /// </summary>
        private bool isNameReadOnly = true;

        /// <summary>
        /// Whether the name is locked against editing.
        /// </summary>
        public bool IsNameReadOnly
        {
            get { return isNameReadOnly; }
            set
            {
                isNameReadOnly = value;
                RaisePropertyChanged("IsNameReadOnly");
            }
        }
    }
}
