using SoltaRix.Models.JsonModel;
using System.Collections.Generic;
using System.Windows;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// A page cut out of a capture and where it lay in the source: the corners of its top edge
    /// and of its bottom edge, left to right.
    /// </summary>
    public class ImageInfoModel : ImageIntPtrInfoModel
    {
        public List<Point> TopPointList { get; set; } = new List<Point>();

        public List<Point> BottomPointList { get; set; } = new List<Point>();
    }
}
