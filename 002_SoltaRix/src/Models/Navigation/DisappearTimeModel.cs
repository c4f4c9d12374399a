namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// A time after which the disappearing ink fades.
    /// </summary>
    public class DisappearTimeModel
    {
        /// <summary>
        /// The time in seconds.
        /// </summary>
        public int TimeValue { get; set; }
    }
}
