// Stand-in for the maker's MVVM library (LanleVel.MVVM.Framework): the property-change base of
// models and view models.
using System.ComponentModel;

namespace LanleVel.MVVM.Framework
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
