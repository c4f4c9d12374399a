using SoltaRix.Enums;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// A book capture waiting for processing.
    /// </summary>
    public class BookWaitPorcessPageModel
    {
        public string ImagePath { get; set; }

        public BookCaptureModeEnum BookCaptureMode { get; set; }
    }
}
