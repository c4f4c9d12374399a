using System.Collections.Generic;
using System.Windows;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// The edges found on one book page: points of its top and bottom edge, left to right.
    /// </summary>
    public class BookImageInfoModel
    {
        public List<Point> TopPointList { get; set; } = new List<Point>();

        public List<Point> BottomPointList { get; set; } = new List<Point>();
    }
}
