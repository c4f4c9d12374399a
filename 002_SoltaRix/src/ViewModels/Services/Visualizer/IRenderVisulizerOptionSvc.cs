/*
 * Defines the preview renderer a view model drives: it creates pane models, opens or lays out
 * panes keyed by device, swaps single panes, and turns the desktop detection overlay on or off.
 */
using System.Collections.Generic;
using System.Drawing;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.Visualizer;

namespace SoltaRix.ViewModels.Services.Visualizer
{
    /// <summary>
    /// The renderer of the visualizer preview: its panes, their devices and the desktop
    /// detection overlay.
    /// </summary>
    public interface IRenderVisulizerOptionSvc
    {
        VisualizerModel CreateVisualizer(bool isVideo);
        void OpenPreview(int devKey);
        void AddPreview(Dictionary<int, int> devWindowKeys, VisualPreviewEnum previewType);
        void RemoveOnePreview(int devKey, int winKey);
        void SetEmptyViewToVideo(int devKey, int winKey);
        void UpdateViewToDev(int devKey, int winKey);
        Rectangle GetFirstContainerRect(int devKey);
        /// <summary>
        /// cropRects is passed by ref so that a null list can be replaced with a new one, and found
        /// rectangles are appended to it.
        /// </summary>
        void OpenSetDesktopDetect(int devKey, double widRate, double heiRate, string rects, ref List<MRectR> cropRects);
        void CloseDesktopDetect(int devKey);
    }
}
