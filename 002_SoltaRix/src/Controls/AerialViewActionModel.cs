namespace SoltaRix.Controls
{
    /// <summary>
    /// A drag on the overview: how far the shown part moved.
    /// </summary>
    public class AerialViewActionModel
    {
        public double OffsetX { get; set; }

        public double OffsetY { get; set; }
    }
}
