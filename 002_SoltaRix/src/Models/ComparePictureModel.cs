using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    /// <summary>
    /// One picture of the compare window: the image file, its zoom, where its tool bar sits and
    /// the texts of the tool bar.
    /// </summary>
    public class ComparePictureModel : ObservableObject
    {
        #region Fields
        private string path;
        private string fileName;
        private bool isBarOnTop;
        private string leftRotateText;
        private string rightRotateText;
        private string zoomInText;
        private string zoomOutText;
        private string saveText;
        private double scale = 1;
        #endregion

        #region Properties
        /// <summary>
        /// Zoom of the picture; 1 is its fitted size.
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set { scale = value; RaisePropertyChanged("Scale"); }
        }

        public string Path
        {
            get { return path; }
            set { path = value; RaisePropertyChanged("Path"); }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; RaisePropertyChanged("FileName"); }
        }

        /// <summary>
        /// True when the tool bar sits above the picture (top row of a two-row grid).
        /// </summary>
        public bool IsBarOnTop
        {
            get { return isBarOnTop; }
            set { isBarOnTop = value; RaisePropertyChanged("IsBarOnTop"); }
        }

        public string LeftRotateText
        {
            get { return leftRotateText; }
            set { leftRotateText = value; RaisePropertyChanged("LeftRotateText"); }
        }

        public string RightRotateText
        {
            get { return rightRotateText; }
            set { rightRotateText = value; RaisePropertyChanged("RightRotateText"); }
        }

        public string ZoomInText
        {
            get { return zoomInText; }
            set { zoomInText = value; RaisePropertyChanged("ZoomInText"); }
        }

        public string ZoomOutText
        {
            get { return zoomOutText; }
            set { zoomOutText = value; RaisePropertyChanged("ZoomOutText"); }
        }

        public string SaveText
        {
            get { return saveText; }
            set { saveText = value; RaisePropertyChanged("SaveText"); }
        }
        #endregion
    }
}
