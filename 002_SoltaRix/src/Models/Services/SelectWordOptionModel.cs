/*
 * Pairs a SelectWordEnum value with what BaseOptionModel provides, such as DisplayName. Setting
 * SelectWordModel notifies bound views by its literal property name.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// A word selection option of the translator.
    /// </summary>
    public class SelectWordOptionModel : BaseOptionModel
    {
        private SelectWordEnum selectWordModel;

        public SelectWordEnum SelectWordModel
        {
            get { return selectWordModel; }
            set
            {
                selectWordModel = value;
                RaisePropertyChanged("SelectWordModel");
            }
        }
    }
}
