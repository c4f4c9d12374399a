/*
 * Adds a visitor capture kind to an option entry, so a list of such entries can offer manual or
 * timed capture.
 */
using SoltaRix.Enums;

namespace SoltaRix.Models.JsonModel
{
    /// <summary>
    /// A visitor capture option (manual or timed).
    /// </summary>
    public class VisitorCollectOptionModel : BaseOptionModel
    {
        /// <summary>
        /// Unset, it holds the enum's zero value.
        /// </summary>
        private VisitorCollectEnum visitorCollectType;

        public VisitorCollectEnum VisitorCollectType
        {
            get { return visitorCollectType; }
            set
            {
                visitorCollectType = value;
                RaisePropertyChanged("VisitorCollectType");
            }
        }
    }
}
