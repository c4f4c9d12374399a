using System.Windows.Controls;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The frame of a picture dropped onto the drawing board; CustomInkCanvas.AddImage puts the
    /// picture in it and places it on the board.
    /// </summary>
    public class ImageGrid : Grid
    {
    }
}
