namespace SoltaRix.Models
{
    /// <summary>
    /// What the picture classification of the AI capture found.
    /// </summary>
    public class AICaptureResult
    {
        /// <summary>
        /// Kind of document: 1 book, 2 and 3 ID-card sides, 4 invoice, 5 to 8 documents.
        /// </summary>
        public int ImageType { get; set; }

        public int CentLine { get; set; }

        public int Angle { get; set; }

        public bool IsTextEnhancement { get; set; }

        public bool IsBoundary { get; set; }

        public bool IsSame { get; set; }
    }
}
