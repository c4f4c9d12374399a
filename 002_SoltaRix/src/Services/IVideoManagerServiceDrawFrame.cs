using System;
using SoltaRix.Models;

namespace SoltaRix.Services
{
    /// <summary>
    /// Draws camera frames into the drawing surface held by a FrameModel.
    /// </summary>
    public interface IVideoManagerServiceDrawFrame
    {
        /// <summary>
        /// Builds the buffer and drawing surface for frames of this size.
        /// </summary>
        void InitFrame(int width, int height, int size, FrameModel frameModel);

        /// <summary>
        /// Writes one frame into the drawing surface.
        /// </summary>
        void DrawFrame(IntPtr src, int width, int height, int size, FrameModel frameModel);
    }
}
