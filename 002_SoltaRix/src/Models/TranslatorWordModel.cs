/*
 * Holds one word of the new-word book and whether it is selected. Each setter stores the value and
 * raises a change notice with the property name as a string, even if the value is unchanged.
 */
using LanleVel.MVVM.Framework;

namespace SoltaRix.Models
{
    /// <summary>
    /// A word of the new-word book.
    /// </summary>
    public class TranslatorWordModel : ObservableObject
    {
        private string word;

        public string Word
        {
            get { return word; }
            set
            {
                word = value;
                RaisePropertyChanged("Word");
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
    }
}
