namespace SoltaRix.Models.VideoManager
{
    /// <summary>
    /// A resolution of a video format. Two models are equal when they have the same index and
    /// size.
    /// </summary>
    public class ResolutionModel
    {
        public ResolutionModel()
        {
        }

        public ResolutionModel(int key, int width, int height, VideoFormatModel format)
        {
            Key = key;
            Width = width;
            Height = height;
            Format = format;
            Description = width + "*" + height;
        }

        /// <summary>
        /// Index of the resolution in its format.
        /// </summary>
        public int Key { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// Text shown for the resolution, such as 1920*1080.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Format the resolution belongs to.
        /// </summary>
        public VideoFormatModel Format { get; set; }

        public override bool Equals(object obj)
        {
            ResolutionModel other = obj as ResolutionModel;
            if (other == null)
                return false;
            return Key == other.Key && Width == other.Width && Height == other.Height;
        }

        public override int GetHashCode()
        {
            return Key ^ (Width << 16) ^ Height;
        }
    }
}
