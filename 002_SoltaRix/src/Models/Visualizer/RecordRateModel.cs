/*
 * An option entry pairing a recording format enum with an integer rate, for a bound choice list.
 * The two values are set separately, and nothing here keeps them consistent.
 */
using SoltaRix.Enums.VP;

namespace SoltaRix.Models.Visualizer
{
    public class RecordRateModel : BaseOptionModel
    {
        private RecordRateEnum rateEnum;
        /// <summary>
        /// 录像格式枚举类型
        /// </summary>
        public RecordRateEnum RateEnum
        {
            get { return rateEnum; }
            set
            {
                rateEnum = value;
                RaisePropertyChanged("RateEnum");
            }
        }

        private int recordRate;
        /// <summary>
        /// 录制比率
        /// </summary>
        public int RecordRate
        {
            get { return recordRate; }
            set
            {
                recordRate = value;
                RaisePropertyChanged("RecordRate");
            }
        }
    }
}
