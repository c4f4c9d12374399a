namespace SoltaRix.Models
{
    /// <summary>
    /// Value of the IsOpenIdCardByChinese setting; any other value means off.
    /// </summary>
    public enum OpenChineseModel
    {
        /// <summary>
        /// The Chinese ID-card option is on.
        /// </summary>
        Open = 1
    }
}
