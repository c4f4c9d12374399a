/*
 * Renders raw video frames into native windows through SDL2, keyed by a device number so that one
 * frame can be drawn into several windows. SDL2Svc is a singleton that owns a dictionary from
 * device key to a list of SDL2Model entries. AddNewHandle wraps a window handle in an SDL window
 * and renderer, UpdateByDevKey pushes each frame through PreviewImage, and RemoveOneHandle or
 * Dispose tear the SDL objects down. Zoom, pan, rotate, flip, freeze and overlay calls only change
 * per-model fields, which PreviewImage reads on the next frame to build the destination rectangle.
 * Init must succeed before any frame is drawn, and ReSize rebuilds a model's renderer while a
 * static flag makes PreviewImage skip drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Linq;
using SDL2;

namespace PreViewControl.SDL2_CS {
    /// <summary>
    /// Sdl2窗口模型
    /// </summary>
    public class SDL2Model {
        /// <summary>
        /// Zoom factor applied on top of the fitted rectangle: 1.0 means the frame just fits the
        /// window, and 2.0 doubles its width and height around the chosen center.
        /// </summary>
        public double m_previewPercent = 1.0;
        /// <summary>
        /// Upper and lower bounds that the SDL2Svc zoom methods clamp m_previewPercent to;
        /// SetDeltaScale checks only the upper one.
        /// </summary>
        public double m_maxScale = 10.0;
        public double m_minScale = 1.0;
        /// <summary>
        /// Flip mode and m_angle are passed straight to SDL_RenderCopyEx on every frame.
        /// </summary>
        public SDL.SDL_RendererFlip m_RendererFlip;
        /// <summary>
        /// When true, SetAdjustRect zooms around (m_ScaleCenterX, m_ScaleCenterY) instead of the
        /// fitted rectangle's center; only SetScaleByAnyCenter sets it, and the other zoom methods
        /// clear it.
        /// </summary>
        public bool m_isReScaleByCenter;
        /// <summary>
        /// Center coordinates measured from the fitted rectangle's top-left corner; the image point
        /// that far in keeps its screen position while zooming.
        /// </summary>
        public double m_ScaleCenterX;
        public double m_ScaleCenterY;
        /// <summary>
        /// Native window handle the SDL window was created from; models are looked up by comparing
        /// its value with a caller's handle.
        /// </summary>
        public IntPtr m_hWnd { get; set; }

        /// <summary>
        /// SDL window, renderer and streaming texture owned by this model; a zero pointer means not
        /// created or already destroyed.
        /// </summary>
        public IntPtr pWindow { get; set; }

        public IntPtr pRender { get; set; }

        public IntPtr pTexture { get; set; }

        public SDL.SDL_Rect dstRect { get; set; }

        /// <summary>
        /// Format and size of the current texture. PreviewImage recreates the texture whenever an
        /// incoming frame differs from these, and ReSize zeroes the size to force that.
        /// </summary>
        public uint m_nformat { get; set; }

        public int m_nWidth { get; set; }

        public int m_nHeight { get; set; }

        public int DeviceKey { get; set; }

        /// <summary>
        /// Destination rectangle of the whole image before pan offsets are added, rebuilt on every
        /// frame by SetOriginalRect or SetAdjustRect.
        /// </summary>
        public Rectangle m_PreviewImageRect { get; set; }

        /// <summary>
        /// Aspect-fitted rectangle of the frame inside the window at zoom 1, before any zoom is
        /// applied.
        /// </summary>
        public Rectangle m_opmationRect { get; set; }

        /// <summary>
        /// Pan offset in pixels added to m_PreviewImageRect when drawing in fitted mode;
        /// OffsetBykey accumulates it and the reset methods zero it.
        /// </summary>
        public double m_nOffsetX { get; set; }

        public double m_nOffsetY { get; set; }

        public IntPtr m_Data { get; set; }

        public int m_Size { get; set; }

        public int m_angle { get; set; }

        /// <summary>
        /// m_isFreeZeen makes PreviewImage return without redrawing this window; m_isOriginal draws
        /// the frame at its native pixel size instead of fitting it.
        /// </summary>
        public bool m_isFreeZeen { get; set; }
        public bool m_isOriginal { get; set; }
        /// <summary>
        /// Client area cached by the last SetOriginalRect or SetAdjustRect call; OffsetBykey uses
        /// it for its bounds.
        /// </summary>
        public Rectangle m_containerRect { get; set; }

        /// <summary>
        /// Overlay state: when on and all five points are non-zero, PreviewImage draws connected
        /// lines through m_crosPoints over the frame.
        /// </summary>
        public bool m_isOpenDesktopDetect { get; set; }

        public SDL.SDL_Point [] m_crosPoints { get; set; }
        /// <summary>
        /// 获取窗口容器
        /// </summary>
        /// <returns>返回容器值</returns>
        public Rectangle GetContainerRect () {
            // Reads the window's client area fresh from Win32 instead of using the cached
            // m_containerRect.
            RECT containerRect = new RECT ();
            GetClientRect (this.m_hWnd, out containerRect);

            return new Rectangle {
                X = (int)containerRect.Left,
                Y = (int)containerRect.Top,
                Width = (int)(containerRect.Right - containerRect.Left),
                Height = (int)(containerRect.Bottom - containerRect.Top)
            };
        }

        /// <summary>
        /// 设置原始画布
        /// </summary>
        /// <param name="width">画布宽度</param>
        /// <param name="height">画布高度</param>
        public void SetOriginalRect (int width, int height) {
            // Centers a native-size frame in the client area, so a frame larger than the window
            // gets negative offsets; for example, a 1000x800 frame in an 800x600 window yields
            // (-100,-100,1000,800).
            RECT rect = new RECT ();
            GetClientRect (m_hWnd, out rect);
            m_containerRect = new Rectangle {
                X = (int)rect.Left,
                Y = (int)rect.Top,
                Width = (int)(rect.Right - rect.Left),
                Height = (int)(rect.Bottom - rect.Top)
            };
            int leftW = (int)(rect.Right - rect.Left - width) / 2;
            int topH = (int)(rect.Bottom - rect.Top - height) / 2;

            this.m_PreviewImageRect = new Rectangle (leftW, topH, width, height);
        }

        /// <summary>
        /// 设置剪切画布
        /// </summary>
        /// <param name="width">画布宽度</param>
        /// <param name="height">画布高度</param>
        public void SetAdjustRect (int width, int height) {
            RECT rect = new RECT ();
            GetClientRect (m_hWnd, out rect);
            int nWidth = 0;
            int nHeight = 0;
            int nLeftW = 0;
            int nTopH = 0;
            m_containerRect = new Rectangle {
                X = (int)rect.Left,
                Y = (int)rect.Top,
                Width = (int)(rect.Right - rect.Left),
                Height = (int)(rect.Bottom - rect.Top)
            };
            // Compares frame and window aspect ratios to letterbox the frame. A wider frame fills
            // the width and is centered vertically; otherwise it fills the height and is centered
            // horizontally. Example: 1920x1080 in 800x600 gives 1.78 > 1.33, so the frame becomes
            // 800x450 with top 75.
            float scaleVal = (float)width / height;
            float panelVal = (float)(rect.Right - rect.Left) / (rect.Bottom - rect.Top);
            if (scaleVal > panelVal) {
                nWidth = (int)(rect.Right - rect.Left);
                nHeight = (int)((rect.Right - rect.Left) / scaleVal);
                
                nTopH = (int)((rect.Bottom - rect.Top - nHeight) / 2);
            } else {
                nHeight = (int)(rect.Bottom - rect.Top);
                nWidth = (int)((rect.Bottom - rect.Top) * scaleVal);
                nLeftW = (int)(rect.Right - rect.Left - nWidth) / 2;
            }
            this.m_opmationRect = new Rectangle (nLeftW, nTopH, nWidth, nHeight);
            int nremainX = 0;
            int nremainY = 0;
            int ltopX = 0; int ltopY = 0;
            // Zoom moves the top-left corner left and up so the image grows around a point: the
            // fitted center by default, or the stored center. Example: fitted 800x450 at (0,75)
            // with zoom 2 gives remain (400,225), so the preview rectangle is 1600x900 at
            // (-400,-150).
            if (m_isReScaleByCenter) {
                // With a stored center c, the corner moves by c*(zoom-1), so the point c pixels
                // into the fitted rectangle stays in place. For c=100 and zoom 2 with a fitted
                // left of 0, the corner moves to -100 and that point lands at -100+100*2=100.
                nremainX = (int)(m_ScaleCenterX * (m_previewPercent - 1));
                nremainY = (int)(m_ScaleCenterY * (m_previewPercent - 1));
            } else {
                nremainX = (int)(nWidth * (m_previewPercent - 1) / 2);
                nremainY = (int)(nHeight * (m_previewPercent - 1) / 2);
            }
            ltopX = nLeftW - nremainX;
            ltopY = nTopH - nremainY;
            nWidth = (int)(nWidth * m_previewPercent);
            nHeight = (int)(nHeight * m_previewPercent);
            this.m_PreviewImageRect = new Rectangle (ltopX, ltopY, nWidth, nHeight);
        }

        // 获取窗口大小
        [DllImport ("user32")]
        public static extern bool GetClientRect (IntPtr hwnd, out RECT lpRect);

        /// <summary>
        /// Layout of the Win32 RECT filled by GetClientRect; widths and heights are taken as
        /// Right-Left and Bottom-Top.
        /// </summary>
        public struct RECT {
            public uint Left;      //最左坐标
            public uint Top;       //最上坐标
            public uint Right;     //最右坐标
            public uint Bottom;    //最下坐标
        }
    }

    /// <summary>
    /// Sdl 核心服务类
    /// </summary>
    public class SDL2Svc:IDisposable
    {
        [DllImport ("kernel32.dll", EntryPoint = "CopyMemory")]
        public static extern void CopyMemory (IntPtr Destination , IntPtr Source , int Length);

        #region Static Attributes

        /// <summary>
        /// Process-wide singleton, so every caller shares one device dictionary and the static init
        /// and reset flags.
        /// </summary>
        public static SDL2Svc Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 单例模式实现
        /// </summary>
        static SDL2Svc instance = new SDL2Svc ();

        #endregion

        #region Propertys

        /// <summary>
        /// 是否初始化
        /// </summary>
        static bool isInit { get; set; }

        /// <summary>
        /// 是否重置大小
        /// </summary>
        static bool isReseting { get; set; }

        /// <summary>
        /// keyValuePair
        /// </summary>
        private Dictionary<int , List<SDL2Model>> DevRenders
         = new Dictionary<int , List<SDL2Model>> ();

        #endregion

        #region methods

        /// <summary>
        /// Starts the SDL video subsystem once; later calls return true without touching SDL. A
        /// failure leaves isInit false, so PreviewImage keeps dropping frames.
        /// </summary>
        internal bool Init()
        {
            if (isInit)
                return true;

            if(SDL.SDL_Init(SDL.SDL_INIT_VIDEO) < 0) 
            {
                isInit = false;
                return false;
            }

            isInit = true;
            return true;
        }

        /// <summary>
        /// Destroys every model's window, texture and renderer under the dictionary lock, then
        /// shuts SDL down; the entries stay in the dictionary with zeroed handles.
        /// </summary>
        public void Dispose()
        {
            lock (this.DevRenders)
            {
                if (this.DevRenders.Count > 0)
                {
                    foreach (var item in this.DevRenders)
                    {
                        var model = item.Value;

                        if (model == null)
                            continue;

                        foreach (var child in model)
                            this.DestroyModel(child, true);
                    }
                }
            }

            SDL.SDL_Quit();
        }

        /// <summary>
        /// 销毁SDl2模型
        /// </summary>
        /// <param name="model">模型</param>
        /// <param name="isDestroyWindow">是否销毁窗体</param>
        private void DestroyModel(SDL2Model model , bool isDestroyWindow)
        {
            // Releases the SDL objects of a model and zeroes their handles, so PreviewImage and
            // later destroy calls see them as gone; callers pass false to keep the SDL window.
            if (isDestroyWindow)
            {
                if (model != null && model.pWindow != IntPtr.Zero)
                    SDL.SDL_DestroyWindow(model.pWindow);

                model.pWindow = IntPtr.Zero;
            }

            if (model != null && model.pTexture != IntPtr.Zero)
                SDL.SDL_DestroyTexture(model.pTexture);

            if (model != null && model.pRender != IntPtr.Zero)
                SDL.SDL_DestroyRenderer(model.pRender);

            model.pRender = IntPtr.Zero;
            model.pTexture = IntPtr.Zero;
        }
        /// <summary>
        /// 重新修改画布大小
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="handle">句柄</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        internal void ReSize(int devKey,IntPtr handle,int width,int height)
        {
            // Finds the model by device key and window handle; handles are compared through their
            // string form, which matches equal pointer values.
            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            var currentModel = model.FirstOrDefault(o => o.m_hWnd.ToString().Equals(handle.ToString()));

            if (currentModel == null)
                return;

            lock (this.DevRenders)
            {
                // PreviewImage returns without drawing while isReseting is set, so no frame is
                // drawn through the renderer being replaced.
                isReseting = true;
                SDL.SDL_SetWindowSize(currentModel.pWindow, width, height);

                if (currentModel != null && currentModel.pTexture != IntPtr.Zero)
                    SDL.SDL_DestroyTexture(currentModel.pTexture);

                if (currentModel != null && currentModel.pRender != IntPtr.Zero)
                    SDL.SDL_DestroyRenderer(currentModel.pRender);

                // Zeroing the cached size makes the next PreviewImage create a fresh texture on
                // the new renderer, since an SDL texture belongs to the renderer that created it.
                currentModel.m_nWidth = 0;
                currentModel.m_nHeight = 0;
                currentModel.pTexture = IntPtr.Zero;

                currentModel.pRender = SDL.SDL_CreateRenderer(currentModel.pWindow, 0,
                 SDL.SDL_RendererFlags.SDL_RENDERER_ACCELERATED);

                isReseting = false;
            }
        }
        /// <summary>
        /// 创建Sdl2窗口模型
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="pHandle">句柄</param>
        /// <returns></returns>
        private SDL2Model CreateSDL2Model (
            int devKey,
            IntPtr pHandle
        )
        {
            // Wraps an existing native window in an SDL window and attaches an accelerated
            // renderer from driver index 0; returns null when SDL cannot adopt the handle. A
            // failed renderer leaves pRender zero, which PreviewImage treats as nothing to draw.
            SDL2Model model = new SDL2Model ();
            model.m_hWnd = pHandle;
            model.pWindow = SDL.SDL_CreateWindowFrom (pHandle);

            if (model.pWindow == IntPtr.Zero)
                return null;

            model.pRender = SDL.SDL_CreateRenderer
             (model.pWindow, 0, SDL.SDL_RendererFlags.SDL_RENDERER_ACCELERATED);

            model.DeviceKey = devKey;
            return model;
        }

        /// <summary>
        /// 新增一个SDL2Model
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="pHandle">句柄</param>
        internal void AddNewHandle (
            int devKey,
            IntPtr pHandle
        )
        {
            // A device key can own several windows: a new model is appended to the existing list,
            // or a new list is created for an unknown key. The SDL objects are created before
            // taking the lock, and nothing is added when creation fails.
            if (this.DevRenders.ContainsKey(devKey)) {
                var models = this.DevRenders[devKey];

                // A null list stored under the key is replaced by a new one, which is written back
                // under the lock below.
                if (models == null)
                    models = new List<SDL2Model>();
                var model = this.CreateSDL2Model(devKey, pHandle);
                if (model == null)
                    return;

                lock (this.DevRenders)
                {
                    models.Add(model);
                    this.DevRenders[devKey] = models;
                }
            } else {
                List<SDL2Model> models = new List<SDL2Model>();
                var model = this.CreateSDL2Model(devKey, pHandle);
                if (model == null)
                    return;

                lock (this.DevRenders) {
                    models.Add (model);
                    this.DevRenders.Add (devKey, models);
                }
            }
        }

        /// <summary>
        /// 移除一个SDL2Model
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="pHandle">句柄</param>
        internal void RemoveOneHandle (int devKey , IntPtr handle) {
            // Removes the model for this window, drops the device key once its list is empty, and
            // frees the texture and renderer while keeping the SDL window.
            if (this.DevRenders.ContainsKey (devKey)) {
                var models = this.DevRenders[devKey];

                if (models == null)
                    return;

                var model = models.FirstOrDefault(o => o.m_hWnd.ToString().Equals(handle.ToString()));

                if (model == null)
                    return;

                var index = models.IndexOf(model);

                lock ( this.DevRenders ) {
                    models.RemoveAt (index);

                    if(models.Count == 0)
                        this.DevRenders.Remove (devKey);

                    this.DestroyModel(model, false);
                }
            }
        }


        /// <summary>
        /// 渲染一帧视频
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="buf">一帧数据</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        internal void UpdateByDevKey (
            int devKey,
            IntPtr buf,
            int width,
            int height,
            int size
        ) {
            // Draws one frame into every window registered for the device. Holding the dictionary
            // lock keeps AddNewHandle, RemoveOneHandle, ReSize and SaveImage from running during
            // the draw.
            if (this.DevRenders.Count <= 0)
                return; 

            lock (this.DevRenders) {
                if (this.DevRenders.ContainsKey (devKey)) {
                    var model = this.DevRenders[devKey];
                    if (model == null)
                        return;

                    foreach (var item in model)
                        this.PreviewImage (item, buf, width, height, size);
                }
            }
        }

        /// <summary>
        /// 旋转
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="angle">角度</param>
        internal void RotateByDevKey (
            int devKey,
            int angle,
            SDL.SDL_RendererFlip rendererFlip
        ) {
            // Only stores angle and flip on each model; the new orientation appears when the next
            // frame is drawn.
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey (devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            foreach (var item in model) {
                item.m_angle = angle;
                item.m_RendererFlip = rendererFlip;
            }
        }

        /// <summary>
        /// 设置缩放值
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="Delta">缩放值</param>
        internal void SetDeltaScale(int devKey,double Delta)
        {
            // Multiplies each model's zoom by Delta and caps it at m_maxScale; unlike the zoom
            // methods, it has no lower bound and leaves the zoom-center mode unchanged. Example:
            // zoom 8, max 10 and Delta 1.5 give 10.
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;


            foreach (var item in model) 
            {
                double newValue = item.m_previewPercent * Delta;

                if (newValue >= item.m_maxScale)
                    item.m_previewPercent = item.m_maxScale;
                else
                    item.m_previewPercent = newValue;
            }
        }

        /// <summary>
        /// 获取当前镜像方向
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <returns></returns>
        internal SDL.SDL_RendererFlip GetCurrentFlipByKey(int devKey)
        {
            // Reads only the first model registered for the device; returns SDL_FLIP_NONE when the
            // key is unknown or has no models.
            if (this.DevRenders.Count <= 0)
                return SDL.SDL_RendererFlip.SDL_FLIP_NONE;

            if (!this.DevRenders.ContainsKey(devKey))
                return SDL.SDL_RendererFlip.SDL_FLIP_NONE;

            var model = this.DevRenders[devKey];

            if (model == null || model.Count <= 0)
                return SDL.SDL_RendererFlip.SDL_FLIP_NONE;

            return model.FirstOrDefault().m_RendererFlip;
        }

        /// <summary>
        /// 获取当前角度
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <returns></returns>
        internal double GetCurrentAngleByKey(int devKey)
        {
            // NaN signals an unknown device key or an empty list; otherwise the first model's
            // angle is returned.
            if (this.DevRenders.Count <= 0)
                return double.NaN;

            if (!this.DevRenders.ContainsKey(devKey))
                return	double.NaN;

            var model = this.DevRenders[devKey];

            if (model == null || model.Count <= 0)
                return double.NaN;

            return model.FirstOrDefault().m_angle;
        }

        /// <summary>
        /// 获取当前缩放值
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <returns></returns>
        internal double GetCurrentScaleByKey(int devKey)
        {
            // Returns the first model's zoom factor, or NaN when the key has no model.
            if (this.DevRenders.Count <= 0)
                return double.NaN;

            if (!this.DevRenders.ContainsKey(devKey))
                return double.NaN;

            var model = this.DevRenders[devKey];

            if (model == null || model.Count <= 0)
                return double.NaN;

            return model.FirstOrDefault().m_previewPercent;
        }

        /// <summary>
        /// 复位
        /// </summary>
        /// <param name="devKey">设备Key</param>
        internal void ResetLocaltionByKey(int devKey)
        {
            // Returns zoom to 1 and clears panning but keeps rotation and flip; SetOpmation resets
            // those as well.
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null || model.Count <= 0)
                return;

            foreach (var item in model) {
                item.m_previewPercent = 1;
                item.m_nOffsetX = 0;
                item.m_nOffsetY = 0;
            }
        }

        /// <summary>
        /// 缩放视频
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="scaleDelta">缩放倍数</param>
        /// <returns>返回实际缩放倍数</returns>
        internal double ZoomByDevKey(int devKey, double scaleDelta)
        {
            // Multiplies each model's zoom by scaleDelta, clamped into [m_minScale, m_maxScale],
            // and returns the ratio actually applied. Example: zoom 8, max 10 and delta 1.5 give
            // 12, clamped to 10, returning 10/8 = 1.25. With several models, the last one that is
            // clamped sets the result.
            if (this.DevRenders.Count <= 0)
                return double.NaN;

            if (!this.DevRenders.ContainsKey(devKey))
                return double.NaN;

            var model = this.DevRenders[devKey];

            if (model == null)
                return double.NaN;

            double nResult = scaleDelta;//调节后的比值;maxScale/scale

            foreach (var item in model) 
            {
                double nValue = item.m_previewPercent * scaleDelta;

				if(nValue >= item.m_maxScale)
				{
					nResult = item.m_maxScale / item.m_previewPercent;

					item.m_previewPercent = item.m_maxScale;
				}
				else if(nValue <= item.m_minScale)
				{
					nResult = item.m_minScale / item.m_previewPercent;
					
					item.m_previewPercent = item.m_minScale;
				}
				else
					item.m_previewPercent = nValue;

                // Clearing the flag makes SetAdjustRect zoom around the fitted center again,
                // discarding any center set by SetScaleByAnyCenter.
                item.m_isReScaleByCenter = false;
            }

            return nResult;
        }

        /// <summary>
        /// 按比例放大
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <returns></returns>
        internal double ZoomOutByDevKey(int devKey)
        {
            if (this.DevRenders.Count <= 0)
                return double.NaN;

            if (!this.DevRenders.ContainsKey(devKey))
                return double.NaN;

            var model = this.DevRenders[devKey];

            if (model == null)
                return double.NaN;

            // Fixed step that makes the image 10 percent larger, capped at m_maxScale. Returns
            // 1.1, or when capped the maximum divided by the previous zoom, for example 10/9.5 ≈
            // 1.053.
            double nResult = 1.1;//调节后的比值;maxScale/scale

            foreach (var item in model)
            {
                double nValue = item.m_previewPercent * 1.1;

                if (nValue >= item.m_maxScale)
                {
                    nResult = item.m_maxScale / item.m_previewPercent;

                    item.m_previewPercent = item.m_maxScale;
                }
                else
                    item.m_previewPercent = nValue;

                item.m_isReScaleByCenter = false;
            }

            return nResult;
        }
        /// <summary>
        /// 按比例缩小
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <returns></returns>
        internal double ZoomInByDevKey (int devKey) {
            if (this.DevRenders.Count <= 0)
                return double.NaN;

            if (!this.DevRenders.ContainsKey (devKey))
                return double.NaN;

            var model = this.DevRenders[devKey];

            if (model == null)
                return double.NaN;

            // Fixed step that makes the image 10 percent smaller, floored at m_minScale. At zoom
            // 1.05 with minimum 1, the product 0.945 is floored, the zoom becomes 1 and the method
            // returns 1/1.05 ≈ 0.952.
            double nResult = 0.9;//调节后的比值;maxScale/scale

            foreach (var item in model) {
                double nValue = item.m_previewPercent * 0.9;

                if (nValue <= item.m_minScale) {
                    nResult = item.m_minScale / item.m_previewPercent;

                    item.m_previewPercent = item.m_minScale;
                } else
                    item.m_previewPercent = nValue;

                item.m_isReScaleByCenter = false;
            }

            return nResult;
        }

        /// <summary>
        /// 自定义中心点缩放
        /// </summary>
        /// <param name="devKey">设备key</param>
        /// <param name="centerX">中心点X</param>
        /// <param name="centerY">中心点Y</param>
        /// <param name="scaleDevalue">缩放比</param>
        /// <returns>返回实际缩放值</returns>
        internal double SetScaleByAnyCenter(int devKey,double centerX,double centerY,double scaleDevalue)
        {
            if (this.DevRenders.Count <= 0)
                return double.NaN;

            if (!this.DevRenders.ContainsKey(devKey))
                return double.NaN;

            var model = this.DevRenders[devKey];

            if (model == null)
                return double.NaN;

            // Same clamping and return value as ZoomByDevKey, but it also stores the center and
            // switches SetAdjustRect to zoom around it on the next frame. The center is relative
            // to the fitted rectangle's top-left corner, not the window.
            double nResult = scaleDevalue;//调节后的比值;maxScale/scale

            foreach (var item in model)
            {
                double nValue = item.m_previewPercent * scaleDevalue;

                if (nValue >= item.m_maxScale)
                {
                    nResult = item.m_maxScale / item.m_previewPercent;

                    item.m_previewPercent = item.m_maxScale;
                }
                else if (nValue <= item.m_minScale)
                {
                    nResult = item.m_minScale / item.m_previewPercent;

                    item.m_previewPercent = item.m_minScale;
                }
                else
                    item.m_previewPercent = nValue;

                item.m_ScaleCenterX = centerX;
                item.m_ScaleCenterY = centerY;
                item.m_isReScaleByCenter = true;
            }

            return nResult;
        }

        /// <summary>
        /// 设置最小限制
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="minScale">最小值</param>
        internal void SetMinScaleByKey(int devKey , double minScale)
        {
            // Only changes the bound; the current zoom is not re-clamped until the next zoom call.
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            foreach (var item in model)
                item.m_minScale = minScale;
        }

        /// <summary>
        /// 设置最大限制值
        /// </summary>
        /// <param name="devKey">设备Key</param>
        /// <param name="maxScale">最大值</param>
        internal void SetMaxScaleByKey(int devKey , double maxScale)
        {
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            foreach (var item in model)
                item.m_maxScale = maxScale;
        }
        /// <summary>
        /// 裁剪监测
        /// </summary>
        /// <param name="devKey"></param>
        /// <param name="rectangle"></param>
        internal void SetDesktopDetect (int devKey , SDL.SDL_Point [] rectangle) {
            // Turns the overlay on for every window of the device and stores the array by
            // reference. PreviewImage draws it only when it holds at least five points with no
            // zero coordinate.
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey (devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            foreach (var item in model) {
                item.m_isOpenDesktopDetect = true;
                item.m_crosPoints = rectangle;
            }
        }

        /// <summary>
        /// Turns the overlay off and replaces the points with five zeroed points, which would also
        /// fail the drawing check in PreviewImage.
        /// </summary>
        internal void CloseDesktopDetect (int devKey) {
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey (devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            foreach (var item in model) {
                item.m_isOpenDesktopDetect = false;
                item.m_crosPoints = new SDL.SDL_Point [5];
            }
        }

        /// <summary>
        /// 根据key偏移
        /// </summary>
        /// <param name="devKey">设备key</param>
        /// <param name="isCheck">是否检查边界</param>
        /// <param name="offsetX">偏移X</param>
        /// <param name="offsetY">偏移Y</param>
        internal void OffsetBykey(int devKey,bool isCheck,ref double offsetX,ref double offsetY)
        {
            // Adds the pan delta to each model's offset. With isCheck, the offset is clamped
            // against limits derived from the last computed preview rectangle, and offsetX/offsetY
            // are rewritten to the delta actually applied.
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            // Because offsetX and offsetY are updated in place, later models of the same device
            // start from the delta already clamped for earlier ones.
            foreach (var item in model)
            {
                double nOffsetX = item.m_nOffsetX + offsetX;
                double nOffsetY = item.m_nOffsetY + offsetY;

                if (isCheck)
                {
                    // When zoomed in, the left edge may move out to twice its current negative
                    // position and the right edge to the current right plus the overhang. When the
                    // image starts inside the window, the left limit is 0 and the right limit is
                    // at least the window's right edge. Example: a 1600-wide rectangle at x -400
                    // (right 1200) gives limits -800 and 1600, so the X offset stays between -400
                    // and 400.
                    int leftX = item.m_PreviewImageRect.Left * 2;

                    if (item.m_PreviewImageRect.Left > 0)
                        leftX = 0;

                    int rigthX = item.m_PreviewImageRect.Right +
                        Math.Abs(item.m_PreviewImageRect.Left);

                    if (item.m_PreviewImageRect.Right <
                        item.m_containerRect.Right)
                        rigthX = (int)item.m_containerRect.Right;

                    int topY = item.m_PreviewImageRect.Top * 2;

                    if (item.m_PreviewImageRect.Top > 0)
                        topY = 0;

                    int bottomY = item.m_PreviewImageRect.Bottom +
                        Math.Abs(item.m_PreviewImageRect.Top);

                    if (item.m_PreviewImageRect.Bottom <
                        item.m_containerRect.Bottom)
                        bottomY = (int)item.m_containerRect.Bottom;

                    // Each clamp recomputes the offset from the limit and reports back its
                    // difference from the stored offset, so a drag past the edge returns a reduced
                    // delta.
                    if (item.m_PreviewImageRect.Left + nOffsetX <= leftX)
                    {
                        nOffsetX = leftX - item.m_PreviewImageRect.Left;
                        offsetX = nOffsetX - item.m_nOffsetX;
                    }

                    if (item.m_PreviewImageRect.Right + nOffsetX >= rigthX)
                    {
                        nOffsetX = rigthX - item.m_PreviewImageRect.Right;
                        offsetX = nOffsetX - item.m_nOffsetX;
                    }

                    if (item.m_PreviewImageRect.Top + nOffsetY <= topY)
                    {
                        nOffsetY = topY - item.m_PreviewImageRect.Top;
                        offsetY = nOffsetY - item.m_nOffsetY;
                    }

                    if (item.m_PreviewImageRect.Bottom + nOffsetY >= bottomY)
                    {
                        nOffsetY = bottomY - item.m_PreviewImageRect.Bottom;
                        offsetY = nOffsetY - item.m_nOffsetY;
                    }
                }

                item.m_nOffsetX = nOffsetX;
                item.m_nOffsetY = nOffsetY;
            }
        }

        /// <summary>
        /// Targets one window rather than the whole device: only the model whose handle matches has
        /// its freeze flag changed.
        /// </summary>
        internal void FreeZeen(int devKey,IntPtr handle,bool isFreeZeen)
        {
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            foreach (var item in model)
                if (handle.ToString().Equals(item.m_hWnd.ToString()))
                    item.m_isFreeZeen = isFreeZeen;
        }

        /// <summary>
        /// Switches every window of the device between native-size and fitted drawing; in native
        /// mode PreviewImage ignores the pan offsets.
        /// </summary>
        internal void SetOrignal(int devKey,bool isOrignal)
        {
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            foreach (var item in model)
                item.m_isOriginal = isOrignal;
        }

        /// <summary>
        /// Recomputes the fitted and zoomed rectangle of the first model for the given frame size
        /// and adds its pan offsets. This gives the same destination rectangle PreviewImage uses in
        /// fitted mode, and it also updates that model's cached rectangles.
        /// </summary>
        internal Rectangle GetDstRect(int devKey,int width,int height)
        {
            if (this.DevRenders.Count <= 0)
                return Rectangle.Empty;

            if (!this.DevRenders.ContainsKey(devKey))
                return Rectangle.Empty;

            var model = this.DevRenders[devKey];

            if (model == null)
                return Rectangle.Empty;

            var currentModel = model.FirstOrDefault();

            //获取剪切比例
            currentModel.SetAdjustRect(width, height);

            return new Rectangle
            {
                X = (int)(currentModel.m_PreviewImageRect.Left + currentModel.m_nOffsetX),
                Y = (int)(currentModel.m_PreviewImageRect.Top + currentModel.m_nOffsetY),
                Width = currentModel.m_PreviewImageRect.Width,
                Height = currentModel.m_PreviewImageRect.Height
            };
        }

        /// <summary>
        /// Returns the first model's live client area as read from Win32.
        /// </summary>
        internal Rectangle GetContainerRect(int devKey)
        {
            if (this.DevRenders.Count <= 0)
                return Rectangle.Empty;

            if (!this.DevRenders.ContainsKey(devKey))
                return Rectangle.Empty;

            var model = this.DevRenders[devKey];

            if (model == null)
                return Rectangle.Empty;

            var currentModel = model.FirstOrDefault();

            return currentModel.GetContainerRect();
        }

        /// <summary>
        /// Restores the default view for every window of the device: zoom 1, no pan, no flip and
        /// angle 0. The zoom-center mode and the bounds are left unchanged.
        /// </summary>
        internal void SetOpmation(int devKey)
        {
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            foreach (var item in model) 
            {
                item.m_previewPercent = 1;
                item.m_nOffsetX = 0;
                item.m_nOffsetY = 0;
                item.m_RendererFlip = SDL.SDL_RendererFlip.SDL_FLIP_NONE;
                item.m_angle = 0;
            }
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="devKey">设备key</param>
        /// <param name="path">路径</param>
        internal void SaveImage(int devKey,string path)
        {
            // Captures what the first window of the device currently shows. It reads the
            // renderer's pixels over the whole client area into a new 32-bit surface and writes
            // that surface to path as a BMP file.
            if (this.DevRenders.Count <= 0)
                return;

            if (!this.DevRenders.ContainsKey(devKey))
                return;

            var model = this.DevRenders[devKey];

            if (model == null)
                return;

            var currentModel = model.FirstOrDefault();

            Rectangle rect = currentModel.GetContainerRect();

            // Reads from the top-left corner over the full client size; the pitch of width*4
            // matches 4 bytes per pixel in the 32-bit surface.
            SDL.SDL_Rect sdl2Rect = new SDL.SDL_Rect ();
            sdl2Rect.x = 0;
            sdl2Rect.y = 0;
            sdl2Rect.w = rect.Width;
            sdl2Rect.h = rect.Height;

            int width = sdl2Rect.w;
            int height = sdl2Rect.h;
            int depth = 32;
            int pitch = width * 4;
            // Masks place red, green and blue in the low three bytes, with no alpha channel.
            uint rmask = 0x00ff0000;
            uint gmask = 0x0000ff00;
            uint bmask = 0x000000ff;
            uint amask = 0x00000000;

            IntPtr surface = SDL.SDL_CreateRGBSurface (
                0,
                width,
                height,
                depth,
                rmask,
                gmask,
                bmask,
                amask
            );
            SDL.SDL_Surface sdlSurface = new SDL.SDL_Surface ();
            sdlSurface = (SDL.SDL_Surface)Marshal.PtrToStructure (surface, typeof (SDL.SDL_Surface));
            IntPtr buff = sdlSurface.pixels;
            // The lock keeps frames from being drawn while the pixels are read; format 0 lets SDL
            // use the render target's own format.
            lock (this.DevRenders) {
                SDL.SDL_RenderReadPixels (
                    currentModel.pRender,
                    ref sdl2Rect,
                    0,
                    buff,
                    pitch
                );
            }

            SDL.SDL_SaveBMP (surface, path);
        }

        #endregion

        /// <summary>
        /// 预览图片
        /// </summary>
        /// <param name="model">模型</param>
        /// <param name="buf">一帧数据</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        private void PreviewImage(SDL2Model model,IntPtr buf,int width,int height,int size)
        {
            // Draws one frame into one window in this order: skip checks, format detection,
            // texture creation or reuse, upload, rectangle layout, the copy with rotation and
            // flip, the optional overlay, and then present.
            if (isReseting)
                return;

            if (model.m_isFreeZeen)
                return;

            uint nformat = 255;
            int pitch = width * 3;
            // Bytes per pixel, found by integer division, selects the format. A 1920x1080 YUY2
            // frame is 4147200 bytes, giving 2, and BGR24 gives 3. An IYUV frame is 3110400 bytes,
            // 1.5 bytes per pixel, which the division truncates to 1. Any other ratio drops the
            // frame.
            var value = size / width / height;

            if (value == 2)
            {
                nformat = SDL.SDL_PIXELFORMAT_YUY2;
                pitch = width * 2;
            }
            else if (value == 3)
            {
                nformat = SDL.SDL_PIXELFORMAT_BGR24;
                pitch = width * 3;
            }
            else if (value == 1.5 || value == 1)
            {
                nformat = SDL.SDL_PIXELFORMAT_IYUV;
                // For planar IYUV, the pitch passed is the row length of the luma plane, one byte
                // per pixel.
                pitch = width;
            }
            else
                return;

            if (nformat == 255)
                return;

            if (!isInit)
                return;

            if (model == null)
                return;

            if (model.pWindow == IntPtr.Zero)
                return;

            if (model.pRender == IntPtr.Zero)
                return;

            // The streaming texture is kept across frames and rebuilt only when size or format
            // changes, or after ReSize has zeroed the cached size.
            if (model.m_nWidth != width || model.m_nHeight != height ||
                model.m_nformat != nformat) 
            {
                if (model.pTexture != IntPtr.Zero)
                    SDL.SDL_DestroyTexture(model.pTexture);

                model.pTexture = SDL.SDL_CreateTexture(
                    model.pRender,
                    nformat,
                    (int)SDL.SDL_TextureAccess.SDL_TEXTUREACCESS_STREAMING,
                    width, height
                );
                model.m_nWidth = width;
                model.m_nHeight = height;
                model.m_nformat = nformat;
            }

            SDL.SDL_Rect rect = new SDL.SDL_Rect ();
            rect.x = 0;
            rect.y = 0;
            rect.w = width;
            rect.h = height;

            SDL.SDL_UpdateTexture (
                model.pTexture,
                ref rect,
                buf,
                pitch
            ); 

            SDL.SDL_RenderClear (model.pRender);

            // Layout is recomputed on every frame from the current window size, so window resizes
            // and zoom or center changes take effect without extra calls.
            if (model.m_isOriginal)
                model.SetOriginalRect(width, height);
            else
                model.SetAdjustRect(width, height);

            SDL.SDL_Rect drect = new SDL.SDL_Rect();
            SDL.SDL_Point point = new SDL.SDL_Point();

            // Pan offsets apply only in fitted mode; native mode draws at the centered position.
            if (!model.m_isOriginal)
            {
                drect.x = (int)(model.m_PreviewImageRect.Left + model.m_nOffsetX);
                drect.y = (int)(model.m_PreviewImageRect.Top + model.m_nOffsetY);
                drect.w = model.m_PreviewImageRect.Width;
                drect.h = model.m_PreviewImageRect.Height;
            }
            else
            {
                drect.x = model.m_PreviewImageRect.Left;
                drect.y = model.m_PreviewImageRect.Top;
                drect.w = model.m_PreviewImageRect.Width;
                drect.h = model.m_PreviewImageRect.Height;
            }

            // The rotation pivot is the center of the destination rectangle, given relative to its
            // top-left corner as SDL_RenderCopyEx expects.
            point.x = drect.w / 2;
            point.y = drect.h / 2;

            // Clears to opaque black so the area outside the image shows as black bars.
            SDL.SDL_SetRenderDrawColor(model.pRender, 0, 0, 0, 255);
            SDL.SDL_RenderClear (model.pRender);
            // A null source rectangle copies the whole texture, stretched to drect, then rotated
            // by m_angle degrees and flipped.
            SDL.SDL_RenderCopyEx(
                model.pRender,
                model.pTexture,
                IntPtr.Zero,
                ref drect,
                model.m_angle,
                ref point,
                model.m_RendererFlip
            );

			// The overlay is drawn in cyan only when all five points have non-zero coordinates, so
			// the zeroed array set by CloseDesktopDetect never draws.
			if(model.m_isOpenDesktopDetect && model.m_crosPoints != null &&
                model.m_crosPoints.Count() >= 5 && model.m_crosPoints[0].x != 0 &&
                model.m_crosPoints [0].y != 0 && model.m_crosPoints[1].x != 0 &&
                model.m_crosPoints [1].y != 0 && model.m_crosPoints[2].x != 0 &&
                model.m_crosPoints [2].y != 0 && model.m_crosPoints[3].x != 0 &&
                model.m_crosPoints [3].y != 0 && model.m_crosPoints[4].x != 0 &&
                model.m_crosPoints [4].y != 0
			)
			{
                SDL.SDL_SetRenderDrawColor (model.pRender, 0, 255, 255, 255);
                SDL.SDL_RenderDrawLines (model.pRender, model.m_crosPoints, 5);
            }
               
            // Shows the composed frame, with the overlay if drawn, in the window.
            SDL.SDL_RenderPresent(model.pRender);
        }
    }
}
