/*
 * Names the cropping modes; members have implicit values counted from zero in declaration order.
 */
namespace SoltaRix.Enums
{
    /// <summary>
    /// Cropping modes.
    /// </summary>
    public enum CroppingEnum
    {
        /// <summary>
        /// Zero, so the default value.
        /// </summary>
        None,
        Automatic,
        AutomaticDesktop,
        AutomaticDesktop64,
        AutomaticMultiDesktop,
        Multi,
        Custom,
        SelfDefined,
        Portrait,
        BookCover,
        CurveFitting,
        StraightFitting
    }
}
