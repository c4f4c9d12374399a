using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.TempFile
{
    /// <summary>
    /// A file shown in a list: its path, name, kind and place.
    /// </summary>
    public class FileModel : ObservableObject
    {
        private string path;

        public string Path
        {
            get { return path; }
            set
            {
                path = value;
                RaisePropertyChanged("Path");
            }
        }

        private string name;

        /// <summary>
        /// File name with its extension.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        private int modelType;

        /// <summary>
        /// 1 for a capture result.
        /// </summary>
        public int ModelType
        {
            get { return modelType; }
            set
            {
                modelType = value;
                RaisePropertyChanged("ModelType");
            }
        }

        private int fileNumber;

        /// <summary>
        /// Place in a numbered list, from 1.
        /// </summary>
        public int FileNumber
        {
            get { return fileNumber; }
            set
            {
                fileNumber = value;
                RaisePropertyChanged("FileNumber");
            }
        }
    }
}
