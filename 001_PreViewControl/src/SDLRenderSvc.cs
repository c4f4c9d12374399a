using LanleVel.MVVM.Framework;
using PreViewControl.EventHandlers;
using PreViewControl.SDL2_CS;
using SDL2;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PreViewControl
{
    /// <summary>
    /// SDL2公共服务事件与方法类
    /// </summary>
    public static class SDLRenderSvc
    {
        /// <summary>
        /// 当前DPI比例
        /// </summary>
        public static double DPIScale = 1;
        /// <summary>
        /// 初始化SDL
        /// </summary>
        /// <returns></returns>
        public static bool SDL2_Init()
        {
            // Static entry point for the preview control. Layout, removal, freeze and resize calls
            // go through EventAggregator to every SDL2Grid, while zoom, rotate and query calls go
            // straight to SDL2Svc.
            return SDL2Svc.Instance.Init();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public static void SDL2_Destroy()
        {
            SDL2Svc.Instance.Dispose();
        }
        /// <summary>
        /// 设置DPI比例
        /// </summary>
        /// <param name="dpiScale"></param>
        public static void SDL2_SetDPI(double dpiScale)
        {
            // Read on each resize to turn WPF sizes into device pixels. Setting it alone does not
            // resize the existing panes.
            DPIScale = dpiScale;
        }
        /// <summary>
        /// UI显示窗口分割布局 
        /// </summary>
        /// <param name="devWindowKeys"></param>
        /// <param name="splitType"></param>
        public static void SDL2_AddPreview(Dictionary<int, int> devWindowKeys, ScreenSplitType splitType)
        {
            // devWindowKeys must have exactly as many entries as the split type has panes, or no
            // layout is built.
            EventAggregator<AddFrameEventArg>.Instance.Publish(null, new AddFrameEventArg
            {
                DevWindows = devWindowKeys,
                SplitType = splitType
            });
        }
        /// <summary>
        /// 添加窗体句柄(暂时保留)
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="handle"></param>
        public static void SDL2_AddViewByHandle(int devKey, IntPtr handle)
        {
            SDL2Svc.Instance.AddNewHandle(devKey, handle);
        }
        /// <summary>
        /// Lets go a window handle added by SDL2_AddViewByHandle.
        /// </summary>
        public static void SDL2_RemoveViewByHandle(int devKey, IntPtr handle)
        {
            SDL2Svc.Instance.RemoveOneHandle(devKey, handle);
        }
        /// <summary>
        /// 更新视频帧
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="buf"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="size"></param>
        public static void SDL2_PreViewImage(int devKey, IntPtr buf, int width, int height, int size)
        {
            // Published synchronously with the caller's buffer pointer, so buf is only used during
            // this call.
            EventAggregator<UpdateFrameEventArg>.Instance.Publish(null, new UpdateFrameEventArg
            {
                DeviceKey = devKey,
                Data = buf,
                Width = width,
                Height = height,
                Size = size
            });
        }
        /// <summary>
        /// 旋转
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="angle"></param>
        /// <param name="rendererFlip"></param>
        public static void SDL2_Rotate(int devKey, int angle, SDL.SDL_RendererFlip rendererFlip)
        {
            SDL2Svc.Instance.RotateByDevKey(devKey, angle, rendererFlip);
        }
        /// <summary>
        /// 设置缩放最大限制
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="maxScale"></param>
        public static void SDL2_SetMaxScale(int devKey, double maxScale)
        {
            SDL2Svc.Instance.SetMaxScaleByKey(devKey, maxScale);
        }
        /// <summary>
        /// 主动缩放
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="scaleDelta"></param>
        /// <returns></returns>
        public static double SDL2_Zoom(int devKey, double scaleDelta)
        {
            return SDL2Svc.Instance.ZoomByDevKey(devKey, scaleDelta);
        }
        /// <summary>
        /// 缩小
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        public static double SDL2_ZoomOut(int devKey)
        {
            return SDL2Svc.Instance.ZoomOutByDevKey(devKey);
        }
        /// <summary>
        /// 放大
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        public static double SDL2_ZoomIn(int devKey)
        {
            return SDL2Svc.Instance.ZoomInByDevKey(devKey);
        }
        /// <summary>
        /// 获取当前缩放比例
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        public static double SDL2_GetCurrentScaleByKey(int devKey)
        {
            return SDL2Svc.Instance.GetCurrentScaleByKey(devKey);
        }
        /// <summary>
        /// 重置原位置
        /// </summary>
        /// <param name="devKey"></param>
        public static void SDL2_ResetLocaltionByKey(int devKey)
        {
            SDL2Svc.Instance.ResetLocaltionByKey(devKey);
        }
        /// <summary>
        /// 设置缩放倍率
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="delta"></param>
        public static void SDL2_SetDeltaScale(int devKey, double delta)
        {
            SDL2Svc.Instance.SetDeltaScale(devKey, delta);
        }
        /// <summary>
        /// 设置最小缩放
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="minScale"></param>
        public static void SDL2_SetMinScale(int devKey, double minScale)
        {
            SDL2Svc.Instance.SetMinScaleByKey(devKey, minScale);
        }
        /// <summary>
        /// 实现视频偏移
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="isCheck"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        public static void SDL2_OffsetView(int devKey, bool isCheck, ref double offsetX, ref double offsetY)
        {
            // offsetX and offsetY are passed by ref, so SDL2Svc may overwrite the caller's values.
            SDL2Svc.Instance.OffsetBykey(devKey, isCheck, ref offsetX, ref offsetY);
        }
        /// <summary>
        /// winKey uses the pane index rule of SDL2Grid: the top-level index, or i * (j + 1) for a
        /// nested pane. Negative keys are ignored.
        /// </summary>
        public static void SDL2_RemoveOnePreView(int devKey, int winKey)
        {
            EventAggregator<RemoveFrameEventArg>.Instance.Publish(null, new RemoveFrameEventArg
            {
                DevKey = devKey,
                WinKey = winKey,
            });
        }

        public static void SDL2_SetEmptyViewToVideo(int devKey, int winKey)
        {
            EventAggregator<SetEmptyViewToVideoEventArg>.Instance.Publish(null, new SetEmptyViewToVideoEventArg
            {
                DevKey = devKey,
                WinKey = winKey,
            });
        }

        public static void SDL2_UpdateViewToDev(int devKey, int winKey)
        {
            EventAggregator<UpdateFrameToDevEventArg>.Instance.Publish(null, new UpdateFrameToDevEventArg
            {
                DevKey = devKey,
                WinKey = winKey,
            });
        }

        public static void SDL2_FreeZeenView(int devKey, int winKey, bool isFreeZeen)
        {
            EventAggregator<FreeZeenFrameEventArg>.Instance.Publish(null, new FreeZeenFrameEventArg
            {
                DevKey = devKey,
                WinKey = winKey,
                IsFreeZeen = isFreeZeen
            });
        }
        /// <summary>
        /// 窗口改变
        /// </summary>
        public static void SDL2_WindowResize()
        {
            // Call after the layout has settled, because the handlers read each Border's
            // ActualWidth and ActualHeight.
            EventAggregator<WindowResizeEventArg>.Instance.Publish(null, new WindowResizeEventArg { });
        }

        /// <summary>
        /// 设置视频原始的宽高
        /// </summary>
        public static void SDL2_SetViewOrignal(int devKey, bool isOrignal)
        {
            SDL2Svc.Instance.SetOrignal(devKey, isOrignal);
        }
        /// <summary>
        /// 设置填充视频窗口
        /// </summary>
        public static void SDL2_SetViewOpmation(int devKey)
        {
            SDL2Svc.Instance.SetOpmation(devKey);
        }


        /// <summary>
        /// 获取第一个窗口缩放后视频矩形
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Rectangle GetFirstDstRect(int devKey, int width, int height)
        {
            return SDL2Svc.Instance.GetDstRect(devKey, width, height);
        }
        /// <summary>
        /// 获取视频容器矩形
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        public static Rectangle GetFirstContainerRect(int devKey)
        {
            return SDL2Svc.Instance.GetContainerRect(devKey);
        }
        /// <summary>
        /// 获取当前旋转角度
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        public static double GetCurrentAngleByKey(int devKey)
        {
            return SDL2Svc.Instance.GetCurrentAngleByKey(devKey);
        }
        /// <summary>
        /// 获取当前翻转类型
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        public static SDL.SDL_RendererFlip GetCurrentFlipByKey(int devKey)
        {
            return SDL2Svc.Instance.GetCurrentFlipByKey(devKey);
        }
        /// <summary>
        /// 以任意中心点缩放
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="scaleDevalue"></param>
        /// <returns></returns>
        public static double SDL2_SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleDevalue)
        {
            return SDL2Svc.Instance.SetScaleByAnyCenter(devKey, centerX, centerY, scaleDevalue);
        }
        /// <summary>
        /// 关闭桌面识别
        /// </summary>
        /// <param name="devKey"></param>
        public static void SDL2_CloseDesktopDetect(int devKey)
        {
            SDL2Svc.Instance.CloseDesktopDetect(devKey);
        }
        /// <summary>
        /// 打开桌面识别
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="rectangle"></param>
        public static void SDL2_OpenSetDesktopDetect(int devKey, SDL.SDL_Point[] rectangle)
        {
            SDL2Svc.Instance.SetDesktopDetect(devKey, rectangle);
        }
        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="path"></param>
        public static void SDL2_SaveImage(int devKey, string path)
        {
            SDL2Svc.Instance.SaveImage(devKey, path);
        }
    }
}
