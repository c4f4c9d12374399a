/*
 * Pairs a BaseOptionModel option with a P4WRateEnum value; GetCurrentAngleByKey finds entries in
 * WRateModels by this enum.
 */
using SoltaRix.Enums.VP;

namespace SoltaRix.Models.Visualizer
{
    public class P4WRateModel : BaseOptionModel
    {
        private P4WRateEnum rateEnum;
        public P4WRateEnum RateEnum
        {
            get { return rateEnum; }
            set
            {
                rateEnum = value;
                RaisePropertyChanged("RateEnum");
            }
        }
    }
}
