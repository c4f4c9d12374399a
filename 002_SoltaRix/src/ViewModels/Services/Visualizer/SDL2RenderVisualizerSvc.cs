using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using PreViewControl;
using PreViewControl.SDL2_CS;
using SDL2;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.Visualizer;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// Visualizer preview through the SDL2 panes of PreViewControl (SDLRenderSvc).
    /// </summary>
    public class SDL2RenderVisualizerSvc : IRenderVisulizerOptionSvc
    {
        #region IRenderVisulizerOptionSvc
        /// <summary>
        /// A pane model whose transforms go to the SDL renderer, or, when App.RenderMode is not
        /// SDL2, one that draws the frames as a WPF image.
        /// </summary>
        public VisualizerModel CreateVisualizer(bool isVideo)
        {
            if (App.RenderMode != SRenderMode.SDL2)
                return new ImageRenderVisualModel(Guid.NewGuid().ToString()) { IsVideoModel = isVideo };
            return new SDLRenderVisualModel(Guid.NewGuid().ToString()) { IsVideoModel = isVideo };
        }

        /// <summary>
        /// One pane showing the device.
        /// </summary>
        public void OpenPreview(int devKey)
        {
            SDLRenderSvc.SDL2_AddPreview(new Dictionary<int, int> { { 0, devKey } }, ScreenSplitType.Normal);
        }

        /// <summary>
        /// Lays the panes out; devWindowKeys maps each pane index to its device key (-1: no video).
        /// </summary>
        public void AddPreview(Dictionary<int, int> devWindowKeys, VisualPreviewEnum previewType)
        {
            ScreenSplitType splitType = (ScreenSplitType)Enum.Parse(typeof(ScreenSplitType), previewType.ToString());
            SDLRenderSvc.SDL2_AddPreview(devWindowKeys, splitType);
        }

        public void RemoveOnePreview(int devKey, int winKey)
        {
            SDLRenderSvc.SDL2_RemoveOnePreView(devKey, winKey);
        }

        public void SetEmptyViewToVideo(int devKey, int winKey)
        {
            SDLRenderSvc.SDL2_SetEmptyViewToVideo(devKey, winKey);
        }

        public void UpdateViewToDev(int devKey, int winKey)
        {
            SDLRenderSvc.SDL2_UpdateViewToDev(devKey, winKey);
        }

        public Rectangle GetFirstContainerRect(int devKey)
        {
            return SDLRenderSvc.GetFirstContainerRect(devKey);
        }

        /// <summary>
        /// rects is the desktop detection result: the corners of each desktop found, in frame
        /// pixels, as numbers x1,y1,x2,y2,x3,y3,x4,y4 (left top, right top, right bottom, left
        /// bottom) one desktop after the other. cropRects gets one rectangle per desktop in frame
        /// pixels; the first desktop is drawn on the pane, scaled by widRate and heiRate.
        /// </summary>
        public void OpenSetDesktopDetect(int devKey, double widRate, double heiRate, string rects, ref List<MRectR> cropRects)
        {
            if (cropRects == null)
                cropRects = new List<MRectR>();
            List<double> numbers = Regex.Matches(rects ?? string.Empty, @"-?\d+(\.\d+)?")
                .Cast<Match>()
                .Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture))
                .ToList();
            if (numbers.Count < 8)
            {
                SDLRenderSvc.SDL2_CloseDesktopDetect(devKey);
                return;
            }
            for (int i = 0; i + 8 <= numbers.Count; i += 8)
            {
                cropRects.Add(ImageProcessHelper.RectFromCorners(new[]
                {
                    new PointF((float)numbers[i], (float)numbers[i + 1]),
                    new PointF((float)numbers[i + 2], (float)numbers[i + 3]),
                    new PointF((float)numbers[i + 4], (float)numbers[i + 5]),
                    new PointF((float)numbers[i + 6], (float)numbers[i + 7])
                }));
            }

            // Closed outline for the overlay: the four corners and the first one again.
            SDL.SDL_Point[] outline = new SDL.SDL_Point[5];
            for (int p = 0; p < 5; p++)
            {
                int corner = p % 4;
                outline[p].x = (int)(numbers[corner * 2] * widRate);
                outline[p].y = (int)(numbers[corner * 2 + 1] * heiRate);
            }
            SDLRenderSvc.SDL2_OpenSetDesktopDetect(devKey, outline);
        }

        public void CloseDesktopDetect(int devKey)
        {
            SDLRenderSvc.SDL2_CloseDesktopDetect(devKey);
        }
        #endregion
    }
}
