namespace SoltaRix.Models.VideoManager
{
    /// <summary>
    /// The paper size a device covers, as it reports it ("A3", "A3/A4", otherwise A4).
    /// </summary>
    public enum CropSize
    {
        A4,
        A3,
        A3A4
    }
}
