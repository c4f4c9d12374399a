using LanleVel.Log;
using LanleVel.MVVM.Framework;
using PreViewControl;
using SDL2;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.Services;
using SoltaRix.Models.SubWindows;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.VideoManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Handlers of the video area: the zoom and turn of the main camera's pane, the cropping
    /// shown over the picture, a picture imported in its place and the translator's words
    /// picked over it.
    /// </summary>
    public static class VideoViewModelService
    {
        /// <summary>
        /// Shows the cropping of a page over the picture and hands it to the camera: a custom
        /// cropping shows the free frame to drag and leaves the camera uncropped, every other one
        /// is cropped by the camera.
        /// </summary>
        public static void CroppingChanged(CroppingEnum cropping, VideoViewModel videoVm)
        {
            videoVm.VideoParameter.HiddenAll();
            switch (cropping)
            {
                case CroppingEnum.Custom:
                case CroppingEnum.SelfDefined:
                    videoVm.VideoParameter.ManualFreeVisibility = Visibility.Visible;
                    // A page without a frame yet gets one inside the picture to drag.
                    if (videoVm.VideoParameter.CroppingRightBottomPointX == 0)
                        videoVm.VideoParameter.InitilizationMagazineCroppingRectSize(videoVm.VideoManagerViewModel);
                    videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                    break;
                default:
                    videoVm.VideoManagerViewModel.SetCroppingStyle(cropping);
                    break;
            }
            LogHelper.LogInfo("Video cropping changed:" + cropping);
        }

        /// <summary>
        /// Moves the corner of the custom cropping frame the user drags (LeftTop, RightTop,
        /// RightBottom or LeftBottom) with the mouse, in preview pixels.
        /// </summary>
        public static void CroppingCornerDragged(EventCommandParameter parameter, VideoViewModel videoVm)
        {
            DragDeltaEventArgs e = (DragDeltaEventArgs)parameter.EventArgs;
            VideoParameterModel frame = videoVm.VideoParameter;
            switch (parameter.Parameter as string)
            {
                case "LeftTop":
                    frame.CroppingLeftTopPointX += e.HorizontalChange;
                    frame.CroppingLeftTopPointY += e.VerticalChange;
                    break;
                case "RightTop":
                    frame.CroppingRightTopPointX += e.HorizontalChange;
                    frame.CroppingRightTopPointY += e.VerticalChange;
                    break;
                case "RightBottom":
                    frame.CroppingRightBottomPointX += e.HorizontalChange;
                    frame.CroppingRightBottomPointY += e.VerticalChange;
                    break;
                case "LeftBottom":
                    frame.CroppingLeftBottomPointX += e.HorizontalChange;
                    frame.CroppingLeftBottomPointY += e.VerticalChange;
                    break;
            }
        }

        /// <summary>
        /// Zooms the main camera's pane to the view's scale (0 fits the picture to the pane) and
        /// tells the status bar the scale the pane took. Nothing while the camera has no pane.
        /// </summary>
        public static void ScaleChanged(VideoViewModel videoVm)
        {
            int key = videoVm.VideoManagerViewModel.MainDeviceScene.CurrentDevice.Key;
            double current = SDLRenderSvc.SDL2_GetCurrentScaleByKey(key);
            if (double.IsNaN(current))
                return;
            if (videoVm.Scale > 0)
                SDLRenderSvc.SDL2_Zoom(key, videoVm.Scale / current);
            else
                SDLRenderSvc.SDL2_ResetLocaltionByKey(key);
            EventAggregator<VideoViewScaleChangedEventArgs>.Instance.Publish(videoVm, new VideoViewScaleChangedEventArgs { Scale = SDLRenderSvc.SDL2_GetCurrentScaleByKey(key) });
        }

        /// <summary>
        /// Turns the main camera's pane clockwise by the view's turn.
        /// </summary>
        public static void RotateChanged(VideoViewModel videoVm)
        {
            SDLRenderSvc.SDL2_Rotate(videoVm.VideoManagerViewModel.MainDeviceScene.CurrentDevice.Key, (int)videoVm.Rotate, SDL.SDL_RendererFlip.SDL_FLIP_NONE);
        }

        /// <summary>
        /// Shows a picture file in the video area instead of the camera (the translator's picture
        /// mode); other files are left out.
        /// </summary>
        public static void ImportFile(string path)
        {
            if (!File.Exists(path) || !FileTypeHelper.CheckImage(path))
            {
                LogHelper.LogInfo("Import skipped, not a picture:" + path);
                return;
            }
            VideoViewModel videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            videoVm.Scale = 0;
            videoVm.Rotate = 0;
            videoVm.VideoParameter.ImagePath = path;
            // The marks of picked words belong to the picture they were picked on.
            FigTranslateSvc.Instance.mRectRs.Clear();
            videoVm.VideoParameter.IsAddImageTipVisible = false;
            videoVm.VideoParameter.IsMainHiTestVisible = true;
        }

        /// <summary>
        /// A word picked over the picture on the translator page, from start to end in a view of
        /// viewSize: its part of the current picture (the imported one in picture mode, else a
        /// camera shot) goes to the page, which translates it in a window.
        /// </summary>
        public static void FigTrans(VideoViewModel videoVm, Point start, Point end, Size viewSize)
        {
            // As with pointed words, a new pick waits until the running translation ends.
            if (FigTranslateSvc.Instance.IsRecoging)
                return;
            VideoParameterModel parameter = videoVm.VideoParameter;
            string picturePath = parameter.ImagePath;
            if (!parameter.IsImageModel)
            {
                picturePath = PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.Translator, "FigTrans");
                videoVm.VideoManagerViewModel.GetCapturePicture(picturePath, null);
            }
            // Frames drawn on an imported picture join the marks Save draws on it.
            string partPath = TakeFigTransPart(picturePath, parameter.SelectWordType, start, end, viewSize, parameter.IsImageModel ? FigTranslateSvc.Instance.mRectRs : null);
            if (partPath == null)
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["Key_Translator_RecogFailedTip"], LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"]);
                return;
            }
            ViewModelLocator.GetInstance().TranslatorViewModel.FigTranslate(partPath, parameter.IsPlayAudio);
        }

        /// <summary>
        /// Writes the part of the picture at picturePath picked from start to end in a view of
        /// viewSize to a new file; null when there is none. The picture is fitted into the view and
        /// centred, as the camera pane and the imported picture show it. Point takes the word the
        /// image SDK finds at end, as for pointed words; Area takes the dragged frame, which joins
        /// marks unless that is null.
        /// </summary>
        public static string TakeFigTransPart(string picturePath, SelectWordEnum selectWordType, Point start, Point end, Size viewSize, List<MRectR> marks)
        {
            IntPtr src = CmImageHelper.mcvLoadImage(picturePath);
            if (src == IntPtr.Zero)
                return null;
            MImage size = CmImageHelper.GetInfo(src);
            double scale = Math.Min(viewSize.Width / size.Width, viewSize.Height / size.Height);
            double left = (viewSize.Width - size.Width * scale) / 2;
            double top = (viewSize.Height - size.Height * scale) / 2;
            Point from = new Point((start.X - left) / scale, (start.Y - top) / scale);
            Point to = new Point((end.X - left) / scale, (end.Y - top) / scale);
            Rect frame = new Rect(from, to);
            IntPtr part = IntPtr.Zero;
            if (selectWordType == SelectWordEnum.Point)
            {
                MBookInfo info = new MBookInfo { Top = new MPoint[5000], TopCount = 2 };
                info.Top[0] = info.Top[1] = new MPoint { X = (int)to.X, Y = (int)to.Y };
                IntPtr bookInfo = Marshal.AllocHGlobal(Marshal.SizeOf(info));
                Marshal.StructureToPtr(info, bookInfo, false);
                part = CmImageHelper.mcvText_seg(src, bookInfo);
                // As for pointed words, the word is there only when the SDK gives its points back.
                if (((MBookInfo)Marshal.PtrToStructure(bookInfo, typeof(MBookInfo))).TopCount == 0)
                {
                    CmImageHelper.mcvReleaseImage(part);
                    part = IntPtr.Zero;
                }
                Marshal.FreeHGlobal(bookInfo);
            }
            else if (frame.Width >= 1 && frame.Height >= 1)
            {
                MRectR rect = new MRectR { m_fCenterX = (float)(frame.X + frame.Width / 2), m_fCenterY = (float)(frame.Y + frame.Height / 2), m_fWidth = (float)frame.Width, m_fHeight = (float)frame.Height };
                part = ImageProcessHelper.Cropping(new ServiceCroppingModel { ListRect = { rect } }, src, false, false, null, CroppingEnum.Automatic)[0].Image;
                marks?.Add(rect);
            }
            CmImageHelper.mcvReleaseImage(src);
            if (part == IntPtr.Zero)
                return null;
            string partPath = PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.Translator, "FigTransImage");
            CmImageHelper.mcvSaveImage(partPath, part, -1, -1, 75, false);
            CmImageHelper.mcvReleaseImage(part);
            return partPath;
        }
    }
}
