/*
 * Holds the bindable state of one page of the temporary strip: its source path, the processed
 * FileModel, three status flags and four point lists for the top and bottom edges found on it.
 * Every setter stores the value and then raises a change notice with the property's name as a
 * string, even when the new value equals the old one, so renaming a property means renaming its
 * string too. The point collections start empty rather than null. The copy lists are separate
 * instances from the working lists unless a caller assigns one to the other.
 */
using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Windows;

namespace SoltaRix.Models.TempFile
{
    /// <summary>
    /// A page of the temporary strip: the captured source, the processed file, its processing
    /// state and the edges found on it (the copies keep the found edges for a reset).
    /// </summary>
    public class BasePageModel : ObservableObject
    {
        private string srcPath;

        public string SrcPath
        {
            get { return srcPath; }
            set
            {
                srcPath = value;
                RaisePropertyChanged("SrcPath");
            }
        }

        private FileModel fileInfo;

        /// <summary>
        /// The processed file.
        /// </summary>
        public FileModel FileInfo
        {
            get { return fileInfo; }
            set
            {
                fileInfo = value;
                RaisePropertyChanged("FileInfo");
            }
        }

        /// <summary>
        /// Nothing here ties IsProcessing to IsProcessComplate; each flag is set on its own, so
        /// both can be true or both false at once.
        /// </summary>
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

        private bool isProcessComplate;

        public bool IsProcessComplate
        {
            get { return isProcessComplate; }
            set
            {
                isProcessComplate = value;
                RaisePropertyChanged("IsProcessComplate");
            }
        }

        private bool isEnabled;

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Nothing in this class keeps this flag true on just one page at a time.
        /// </summary>
        private bool beamChecked;

        /// <summary>
        /// Whether the page is the one shown.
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

        /// <summary>
        /// Adding or removing points raises the collection's own change events, while replacing the
        /// whole collection goes through this setter and raises TopPoints instead.
        /// </summary>
        private ObservableCollection<Point> topPoints = new ObservableCollection<Point>();

        public ObservableCollection<Point> TopPoints
        {
            get { return topPoints; }
            set
            {
                topPoints = value;
                RaisePropertyChanged("TopPoints");
            }
        }

        private ObservableCollection<Point> bottomPoints = new ObservableCollection<Point>();

        public ObservableCollection<Point> BottomPoints
        {
            get { return bottomPoints; }
            set
            {
                bottomPoints = value;
                RaisePropertyChanged("BottomPoints");
            }
        }

        /// <summary>
        /// If TopPoints itself were assigned here, the two would share one collection, and edits to
        /// the working points would also change the copy kept for a reset.
        /// </summary>
        private ObservableCollection<Point> topPointsCopy = new ObservableCollection<Point>();

        public ObservableCollection<Point> TopPointsCopy
        {
            get { return topPointsCopy; }
            set
            {
                topPointsCopy = value;
                RaisePropertyChanged("TopPointsCopy");
            }
        }

        private ObservableCollection<Point> bottomPointsCopy = new ObservableCollection<Point>();

        public ObservableCollection<Point> BottomPointsCopy
        {
            get { return bottomPointsCopy; }
            set
            {
                bottomPointsCopy = value;
                RaisePropertyChanged("BottomPointsCopy");
            }
        }
    }
}
