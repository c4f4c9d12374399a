namespace SoltaRix.Enums
{
    /// <summary>
    /// Wireless mode the camera SDK reports (camGetWlanMode).
    /// </summary>
    public enum WlanTypeEnum
    {
        /// <summary>
        /// Not wireless (USB).
        /// </summary>
        Unknow = 0,
        AP = 1,
        STA = 2
    }
}
