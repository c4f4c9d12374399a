/*
 * Writes a rectangle into the four ref arguments and ignores the values passed in. Every start,
 * end and text coordinate is initialised to zero and the ratio is 1, so left, top, width and
 * height always come out as 0.
 */
using SoltaRix.Models;
using System;
using System.Windows;

namespace SoltaRix.Helpers.VP
{
    public class VideoPointHelper
    {
        public static void SetPosition(ref int left, ref int top, ref int width, ref int height)
        {
            Double startx = 0;
            Double starty = 0;
            Double endx = 0;
            Double endy = 0;
            Double textX = 0;
            Double textY = 0;


            Point textpoint;
            Point startpoint;
            Point endpoint;
            startpoint = new Point();
            endpoint = new Point();
            textpoint = new Point();

            double ratio = 1;

            startpoint = new Point(startx / ratio, starty / ratio);
            endpoint = new Point(endx / ratio, endy / ratio);
            textpoint = new Point(textX / ratio, textY / ratio);

            left = (int)(startpoint.X);
            top = (int)(startpoint.Y);

            int right = (int)(startpoint.X + endx);
            int bottom = (int)(startpoint.Y + endy);
            right = left + (int)endx;
            bottom = top + (int)endy;
            // The nested Math.Abs calls keep width and height non-negative whatever the signs of
            // the edges.
            width = Math.Abs(Math.Abs(right) - Math.Abs(left));
            height = Math.Abs(Math.Abs(bottom) - Math.Abs(top));
        }
    }
}
