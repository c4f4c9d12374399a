using SoltaRix.Enums;
using System.Collections.ObjectModel;

namespace SoltaRix.Models
{
    /// <summary>
    /// A zoom choice of the status bar; its DisplayName is the zoom in percent, such as 150%.
    /// </summary>
    public class ScaleOptionModel : BaseOptionModel
    {
        private ScaleEnum scaleMode;

        public ScaleEnum ScaleMode
        {
            get { return scaleMode; }
            set
            {
                scaleMode = value;
                RaisePropertyChanged("ScaleMode");
            }
        }

        /// <summary>
        /// The preset zoom choices, smallest first.
        /// </summary>
        public static ObservableCollection<ScaleOptionModel> CreateCutOptionModels()
        {
            ObservableCollection<ScaleOptionModel> models = new ObservableCollection<ScaleOptionModel>();
            foreach (int percent in new[] { 25, 50, 75, 100, 125, 150, 200, 300, 400 })
            {
                models.Add(new ScaleOptionModel { DisplayName = percent + "%" });
            }
            return models;
        }
    }
}
