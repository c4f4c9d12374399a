/*
 * An option item that carries one TimingEnum value and announces each change of it.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// A capture timing option.
    /// </summary>
    public class TimingOptionModel : BaseOptionModel
    {
        private TimingEnum timingMode;

        public TimingEnum TimingMode
        {
            get { return timingMode; }
            set
            {
                timingMode = value;
                // This is raised on every assignment, equal values included, and the string must
                // stay equal to the property's name.
                RaisePropertyChanged("TimingMode");
            }
        }
    }
}
