namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// A font size of the text tool.
    /// </summary>
    public class FontSizeModel
    {
        public FontSizeModel(int sizeValue)
        {
            SizeValue = sizeValue;
        }

        /// <summary>
        /// The size in points.
        /// </summary>
        public int SizeValue { get; private set; }
    }
}
