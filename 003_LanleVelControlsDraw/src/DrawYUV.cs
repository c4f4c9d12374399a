/*
 * Turns raw YUV frames, passed as an unmanaged pointer, into a WPF ImageSource through a Direct3D
 * image surface. Draw builds the surface through CreateD3DSource when none has been set up yet or
 * when the frame size differs from the current image. It then renders the frame and returns the
 * image. The hasLoad flag records whether the last setup succeeded, and any failure returns null.
 */
using System;
using System.Windows.Media;
using Renderer.Core;

namespace LanleVel.Controls.Draw
{
    public class DrawYUV
    {
        private D3DImageSource d3dSource;
        /// <summary>
        /// True only after the latest SetupSurface call succeeded; Draw returns null while it is
        /// false.
        /// </summary>
        private bool hasLoad = false;

        /// <summary>
        /// 转换数据
        /// </summary>
        /// <param name="src">原始数据</param>
        /// <param name="width">图像宽</param>
        /// <param name="height">图像高</param>
        /// <param name="size">原始数据长度</param>
        public ImageSource Draw(IntPtr src, int width, int height, int size,int drawType)
        {
            try
            {
                // The || short-circuits, so d3dSource is read only after a successful setup; for
                // example, a 1280x720 surface given a 640x480 frame is rebuilt.
                if (!hasLoad|| d3dSource.ImageSource.Width != width || d3dSource.ImageSource.Height != height)
                {
                    CreateD3DSource(width, height,drawType);
                }
                // Checked again because CreateD3DSource may have failed and cleared hasLoad.
                if (hasLoad)
                {
                    try
                    {
                        var YV12Src = (IntPtr)src;
                        d3dSource.Render(YV12Src);
                    }
                    catch
                    {
                        return null;
                    }
                 
                }
                else
                {
                    return null;
                }

                return d3dSource.ImageSource;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool CreateD3DSource(int width, int height, int drawType)
        {
            d3dSource = new D3DImageSource();

            // Any drawType other than 0 or 1 falls back to IYUV.
            var format = FrameFormat.IYUV;
            if (drawType == 0)
            {
                //I420
                format = FrameFormat.IYUV;
            }
            else if (drawType == 1)
            {
                format = FrameFormat.NV12;
            }

            bool result = d3dSource.SetupSurface(width, height, format);
            hasLoad = false;
            if (result)
            {
                hasLoad = true;
            }
            return result;
        }

    }
}
