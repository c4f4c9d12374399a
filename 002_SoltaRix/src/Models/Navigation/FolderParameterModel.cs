using LanleVel.MVVM.Framework;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// The folder a navigation saves to and the folder view shows.
    /// </summary>
    public class FolderParameterModel : ObservableObject
    {
        private string currentFolderPath;
        /// <summary>
        /// Full path of the current folder.
        /// </summary>
        public string CurrentFolderPath
        {
            get { return currentFolderPath; }
            set
            {
                currentFolderPath = value;
                RaisePropertyChanged("CurrentFolderPath");
            }
        }
    }
}
