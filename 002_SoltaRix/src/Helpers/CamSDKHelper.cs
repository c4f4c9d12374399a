using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// 摄像头SDK导入
    /// </summary>
    public static class CamSDKHelper
    {
        /// <summary>
        /// Every import in this class resolves its entry point through this one relative path, so
        /// changing it moves all of them together. The path is resolved when the first import is
        /// called, not when the class loads, so a missing or unloadable library appears as a
        /// DllNotFoundException at that first call. The native library must match the process
        /// bitness. Each import uses the Cdecl calling convention. The camera, barcode, ID card,
        /// OCR, key and OTR functions are all loaded from this same module and share its native
        /// state.
        /// </summary>
        private const string SDK_DLL_PATH = @"CamSDK\CmCapture.dll";
        #region Device Description Function
        /// <summary>
        /// 开始录制桌面
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="audioindex"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camStartRecordScreen", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int StartRecordScreen(string filePath, int audioindex, int left, int top, int right, int bottom);

        /// <summary>
        /// 停止录制桌面
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camStopRecordScreen", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int StopRecordScreen();
        /// <summary>
        /// Init camera handle library
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camInitCameraLib();

        /// <summary>
        /// update camera device library
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camUpdateCameraLib();

        /// <summary>
        /// stop camera device monitor,should call it before camera handle library was closed
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopCameraLib();

        /// <summary>
        /// set preview image format
        /// </summary>
        /// <param name="nType">nType: 1:mjpg 2:yuy2</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetPreviewImageFormat(long nType);

        /// <summary>
        /// This is the final release of the camera handle library and pairs with camInitCameraLib.
        /// The camStopCameraLib comment above says the device monitor must be stopped before the
        /// library is closed, so call camStopCameraLib first and this afterwards. After this call,
        /// any index-based camera function would be working on a released library. The int result
        /// is the native status code and is passed back unchanged.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camUnInitCameraLib();


        /// <summary>
        /// Get source device count
        /// </summary>
        /// <param name="count">return value</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevCount(ref int count);

        /// <summary>
        /// Get source device type
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="type">type value,1 return camera,2 return micphone</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevType(int index, ref int type);

        /// <summary>
        /// Get camera mode
        /// </summary>
        /// <param name="index"></param>
        /// <param name="type">0 return filter camera,1 return ont pci express camear</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetCamMode(int index, ref int type);

        /// <summary>
        /// Get Wlan Mode
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetWlanMode(int devIndex, ref int wlanMode);


        /// <summary>
        /// Get name by device index
        /// </summary>
        /// <param name="index">device index</param>
        /// <returns>return device string</returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevName(int index);


        /// <summary>
        /// Get device Vid
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="strVid"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevVid(int devIndex, StringBuilder strVid);


        /// <summary>
        /// Get device Pid
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="strPid"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevPid(int devIndex, StringBuilder strPid);


        /// <summary>
        /// Get device dimension
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="strType"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevDimension(int devIndex, StringBuilder strType);


        /// <summary>
        /// Get resolution count
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="formatIndex">subtype index</param>
        /// <param name="count">return value</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetResolutionCount(int index, int formatIndex, ref int count);


        /// <summary>
        /// Get resolution by index
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="formatIndex">subtype index</param>
        /// <param name="width">camera width,return value</param>
        /// <param name="height">camera height,return value</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetResolution(int index, int formatIndex, int resolutionIndex, ref int width, ref int height);


        /// <summary>
        /// Set resolution
        /// </summary>
        /// <param name="index">Device index</param>
        /// <param name="width">camera width</param>
        /// <param name="height">camera height</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetResolution(int index, int width, int height);


        /// <summary>
        /// Get current resolution
        /// </summary>
        /// <param name="index"></param>
        /// <param name="subtype"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns>return value</returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetCurResolution(int index, ref int subtype, ref int width, ref int height);


        /// <summary>
        /// Get Media type count
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="count">return value</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMediaTypeCount(int index, ref int count);


        /// <summary>
        /// Get media type name by specified index
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="formatIndex">subtype index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetMediaTypeName(int index, int formatIndex);

        /// <summary>
        /// Get media type name by specified index ex
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="formatIndex">subtype index</param>
        /// <param name="subMediaType">return subtype</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMediaTypeNameEx(int devIndex, int index, StringBuilder subMediaType);

        /// <summary>
        /// Set media type
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="formatIndex">subtype index</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetMediaType(int index, int formatIndex);


        /// <summary>
        /// Check whether supports Still Pin(capture button)
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <returns>return value</returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool camIsStillPin(int devIndex);


        /// <summary>
        /// Get firmware version
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="cVersion">return value</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetFwVersion(int devIndex, StringBuilder cVersion);


        /// <summary>
        /// Get device serial number
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevSN(long devIndex);


        /// <summary>
        /// Get device serial number Ex
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="cSn"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevSNEx(int devIndex, StringBuilder cSn);


        /// <summary>
        /// Get len model
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="cLensModel"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetLensModel(int devIndex, StringBuilder cLensModel);


        /// <summary>
        /// Get camera model
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="cCameraModel"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetCameraModel(int devIndex, StringBuilder cCameraModel);


        /// <summary>
        /// open device
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="subtype">subtype index</param>
        /// <param name="width">camera width</param>
        /// <param name="height">camera height</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camOpenDev(int devIndex, int subtype, int width, int height);


        /// <summary>
        /// Close device camera running
        /// </summary>
        /// <param name="devIndex">device index</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCloseDev(int devIndex);


        /// <summary>
        /// Pause device
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="lstyle">1 for continue</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camPause(int devIndex, int lstyle);


        /// <summary>
        /// Register handle for device change used
        /// </summary>
        /// <param name="deviceChanged">callback method</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRegOutCallBackDeviceChange(DeviceChangedHandle deviceChanged);


        /// <summary>
        /// Set authentication for camera
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="userName">user name</param>
        /// <param name="password">password</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetAuthentication(int devIndex, string userName, string password);

        /// <summary>
        /// Register handle for preview callback function
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="frameReceived">callback method</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRegOutCallBackGetPreviewImage(int index, FrameReceivedHandle frameReceived);

        /// <summary>
        /// Register handle for preview callback function
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="frameReceived">callback method</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRegCallBackPreviewImage(int index, FrameReceivedHandle frameReceived);
        /// <summary>
        /// Discover device by type,use it while refreshing
        /// </summary>
        /// <param name="discoverType">1:USB device</param>
        /// <param name="discovered">discover handle function</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camDiscoverByType(int discoverType, BackDeviceDiscovered discovered);

        /// <summary>
        /// Check whether supports auto focus
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <returns>return value</returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsAutoFocus(int devIndex);

        /// <summary>
        /// Auto focus
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="autoFocus">type 1:once auto focus 2:contious auto focus</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAutoFocus(int index, int focusType);
        #endregion

        #region Image Capturing Function

        /// <summary>
        /// Camera is come with Buzzer inside, you can control it.
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="count">Beep count</param>
        /// <param name="duration">Beep time</param>
        /// <param name="interval">Beep time interval</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camEnableBuzzer", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Buzzer(int index, int count, int duration, int interval);


        /// <summary>
        /// Get snap state
        /// </summary>
        /// <param name="devIndex">Device camera index</param>
        /// <returns>0: Button pressed,1:Button released</returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetSnapState(int devIndex);


        /// <summary>
        /// Set JPG image quality
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="quanlity">JPG quality</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageJPGQuanlity", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImageJPGQuanlity(int devIndex, int quanlity);


        /// <summary>
        /// Capture image and save to file
        /// </summary>
        /// <param name="index">Devcie index</param>
        /// <param name="path">File save path</param>
        /// <returns>return value</returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureImageFile(int index, StringBuilder path);


        /// <summary>
        /// Capture image and save data to buffer
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="width">Image width，return value</param>
        /// <param name="height">Image height，return value</param>
        /// <param name="bpp">Image bpp，return value</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camCaptureImageBuff(int devIndex,ref int width, ref int height, ref int bpp);

        /// <summary>
        /// Capture image and save data to buffer
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="width">Return value width</param>
        /// <param name="height">Return value height</param>
        /// <param name="bpp">Return value bpp</param>
        /// <param name="size">Return value size of image</param>
        /// <param name="src">Image data</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureImageBuffEx(int nCurID, ref int width, ref int height, ref int bpp, ref int size, IntPtr src);

        /// <summary>
        /// Capture MJPEG image with size and image data
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="size">Image size，return value</param>
        /// <param name="src">Image data，return value</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureMJPGBuf(int nCurID, ref int size, ref IntPtr src);


        /// <summary>
        /// Set image auto crop type
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="cropType">-2 Maxmium 
        /// -1 Automatically crop while capturing 
        /// -3 Auto fit</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetImageAutoCrop(int index, int cropType);


        /// <summary>
        /// Rotate capture image
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="rotateMode">rotate type : 0 No rotate 1 90 2 180 3 270 degree</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageRotateMode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RotateCapture(int index, int rotateMode);


        /// <summary>
        /// Set crop rectangle
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="left">Screen left position</param>
        /// <param name="top">Screen top position</param>
        /// <param name="right">Sreen right position</param>
        /// <param name="bottom">Screen bottom position</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageCusCropRect", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCropRectangle(int devIndex, int left, int top, int right, int bottom);

        /// <summary>
        /// Get crop rectangle value
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="ptMRectRArray">value</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetRectPos(int devIndex, IntPtr ptMRectRArray);


        /// <summary>
        /// Set image adjustment
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="type"> 0 black white 1 color</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageAdjust", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetAdjust(int devIndex,int type =1);


        /// <summary>
        /// Set image noise
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="enabled">true enable false diable</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageDenoise", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RemoveNoise(int index, bool enabled);


        /// <summary>
        /// Set image color type
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="colorType">Color type : 1 color 2 gray 3 black white 4 high contract color</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageColorStyle", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImageColorStyle(int index, int colorType);

        /// <summary>
        /// Gets the horizontal and vertical DPI for the device at devIndex through the two ref
        /// parameters. Check the int status before using them, because the native side may not
        /// write them when the call fails. Initialise both variables before the call, since the CLR
        /// passes them in as well as reading them back.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetImageDPI(int devIndex, ref int xDPI, ref int yDPI);


        /// <summary>
        /// Set image watermark
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="content">watermark content</param>
        /// <param name="position">position:1 left,2 top right,3 top left,4 bottom right,5 bottom left</param>
        /// <param name="fontSize">font size</param>
        /// <param name="font">font name</param>
        /// <param name="fItalic">Italic :</param>
        /// <param name="fUnderline">Underline</param>
        /// <param name="fWeight">Overshadow :</param>
        /// <param name="angle">Angle</param>
        /// <param name="opacity">Opacity: range : from 0 to 1</param>
        /// <param name="r">R</param>
        /// <param name="g">G</param>
        /// <param name="b">B</param>
        /// <param name="isAvailabel">Whether effective</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetImageWaterMark", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetImageWatermark(int index, string content , int position, int fontSize, string font, bool fItalic, bool fUnderline, bool fWeight, float angle, float opacity, int r, int g, int b, bool isAvailabel);


        /// <summary>
        /// Start auto capture function
        /// </summary>
        /// <param name="index">Device index</param>
        /// <param name="type">Image type :0 jpeg 1 bmp 2 tiff 3 grep 4 html5 pdf 5 html pdf</param>
        /// <param name="param">correspond with type,type that is not pdf , param for callback interval,if type is one of pdf family,param for the image number in one PDF file</param>
        /// <param name="captureHandle">Callback function(handle, internalname.)</param>
        /// <param name="detection">Enable movement detection or not</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartAutoCapture(int index, int type, int param, AutoCaptureHandler captureHandle, bool detection);


        /// <summary>
        /// Stop Auto capturing
        /// </summary>
        /// <param name="index">Device index</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopAutoCapture(int index);


        /// <summary>
        /// combine two images
        /// </summary>
        /// <param name="image1">Image path</param>
        /// <param name="image2">Image path</param>
        /// <param name="output">output path</param>
        /// <param name="type">Output image type：1 jpg 2 jpg gray 3 bmp gray 4 bmp</param>
        /// <param name="offsetX">x direction offset</param>
        /// <param name="offsetY">y direction offset</param>
        /// <param name="width">width: Write 0 for maxmium width</param>
        /// <param name="height">height :Write 0 for maxmium height</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camCombineImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CombineImage(string image1, string image2, string output, int type, int offsetX, int offsetY, int width = 0, int height = 0);


        /// <summary>
        /// Pause auto capture
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="lstyle">1 for continue,0 for stop</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camPauseAutoCapture(int devIndex, int lstyle);


        /// <summary>
        /// Rotate image
        /// </summary>
        /// <param name="path">path of image characters</param>
        /// <param name="rotateMode">rotate type : 0 No rotate 1 90 2 180 3 270 degree</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camRotateImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RotateImage(string path,int rotateMode);


        /// <summary>
        /// Capture MJPEG image and save file
        /// </summary>
        /// <param name="devIndex">devcie index</param>
        /// <param name="filePathPtr">file path</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureMJPGFile(int devIndex, string filePathPtr);


        /// <summary>
        /// Show media format settings windwos
        /// </summary>
        /// <param name="devIndex">device index</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camShowImageSettingWindow(int devIndex);
        #endregion

        #region Record Video Function
        /// <summary>
        /// Get audio device count
        /// </summary>
        /// <param name="count">count value</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetAudioDevCount(ref int count);


        /// <summary>
        /// Get audio device name
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetAudioDevName(int index, StringBuilder name);


        /// <summary>
        /// videoformat：；0 avi 1 mp4 2 wmv 3 mov 4 asf 5 gif 6 flv 7 mkv 8 mp4hev1 10 avc1 12 divx 13 xvid
        /// </summary>
        /// <param name="count"></param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetVideoEncodeCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetVideoFormatCount (ref int count);


        /// <summary>
        /// Get video encode name
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="name">name</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetVideoEncodeName", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetVideoEncodeName(int index, StringBuilder name);


        /// <summary>
        /// Start record
        /// </summary>
        /// <param name="index">camera index</param>
        /// <param name="path">stream data save path</param>
        /// <param name="microphone">micphone index</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartRecord(int index, string path, int microphone = 0, int quanlity = 1);


        /// <summary>
        /// Set record rate
        /// </summary>
        /// <param name="FPS">Frame per seconds  between（1-60）</param>
        /// <param name="VideoBitrate">Video bitrate  between（50-2000x1024）</param>
        /// <param name="AudioBitrate">Audio bitrate  between（128-4096）</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetRecordRate(int lFPS, int lVideoBitrate, int lAudioBitrate);


        /// <summary>
        /// Set Multi Record param
        /// </summary>
        /// <param name="lLayoutMode">0 left 1 right</param>
        /// <param name="offsetX">Image offsetX</param>
        /// <param name="offsetY">Image offsetY</param>
        /// <param name="ImageWidth">Compress width</param>
        /// <param name="ImageHeight">Compress Height</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetMultiRecordParam(int lLayoutMode, int[] offsetX, int[] offsetY, int[] ImageWidth, int[] ImageHeight);


        /// <summary>
        /// Stop record data
        /// </summary>
        /// <param name="index">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopRecord(int index);


        /// <summary>
        /// Get microphone volume
        /// </summary>
        /// <param name="microphoneIndex">Microphone index</param>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camGetMicrophoneVolumeLevel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMicrophoneVolume(int microphoneIndex);


        /// <summary>
        /// Multi device Record
        /// </summary>
        /// <param name="array">Device index for record</param>
        /// <param name="CamIDCount">Device count </param>
        /// <param name="filePath">File Save path</param>
        /// <param name="micphone">Microphone index , -1 represet doesn't use microphone record</param>
        /// <param name="videoFormat">Video format : 0 avi 1 mp4 2 wmv 3 mov 4 asf 5 gif 6 flv 7 mkv 8 mp4hev1 10 avc1 12 divx 13 xvid</param>
        /// <param name="CompressionRadio">Compress quanlity between</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartMultiRecord(int[] array, int CamIDCount, string filePath, int micphone, int videoFormat, int CompressionRadio = 25);


        /// <summary>
        /// Stop Multi Device Record
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopMultiRecord();
        #endregion

        #region PDF/TIF Combine
        /// <summary>
        /// Add file to PDF list
        /// </summary>
        /// <param name="inputPath">Input file path</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAddFileToPDFList(string inputPath);


        /// <summary>
        /// Combine PDF
        /// </summary>
        /// <param name="outputPath">output path</param>
        /// <param name="quality">output quanlity between</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCombinePDF(string outputPath, int quality);


        /// <summary>
        /// Add image to TIF file
        /// </summary>
        /// <param name="inputPath">Input file path</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAddFileToTIFList(string inputPath);


        /// <summary>
        /// Combine TIF
        /// </summary>
        /// <param name="outputPath">output path</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCombineTIF(string outputPath);

        #endregion

        #region COde Function
        /// <summary>
        /// Init barcode library
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "coderInitBarcoder", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitBarcoder();


        /// <summary>
        /// Release barcode code recognization library
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "coderUnInitBarcoder", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInitBarcoder();


        /// <summary>
        /// Recognize barcode by device index
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="bIsAvailabel">Whether configure screen position</param>
        /// <param name="left">result position left</param>
        /// <param name="top">result position top</param>
        /// <param name="right">result position right</param>
        /// <param name="bottom">result position bottom</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "coderNameByBarcode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr NameByBarcode(int devIndex, bool bIsAvailabel,int left, int top, int right, int bottom);


        /// <summary>
        /// Image file recognize
        /// </summary>
        /// <param name="imagePath">Image path</param>
        /// <param name="left">Screen position left</param>
        /// <param name="top">Screen position top</param>
        /// <param name="right">Screen position right</param>
        /// <param name="bottom">Screen position bottom</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "coderRecognizeBarcode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RecognizeBarcode(string imagePath, int left, int top, int right, int bottom);

        /// <summary>
        /// Recognize Barcode bu buffer
        /// </summary>
        /// <param name="src">Data buffer</param>
        /// <param name="width">Image width</param>
        /// <param name="height">Image height</param>
        /// <param name="size">Image size</param>
        /// <param name="left">Screen position left</param>
        /// <param name="top">Screen position top</param>
        /// <param name="right">Screen position right</param>
        /// <param name="bottom">Screen position bottom</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "coderRecognizeBarcodeByBuffer", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RecognizeBarcodeByBuffer(IntPtr src, int width, int height, int size, int left, int top, int right, int bottom);
        #endregion

        #region IDCard Function

        /// <summary>
        /// Initialize ID card OCR library
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRInitIDCardOCR", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitIDCardOCR();


        /// <summary>
        /// Uninitialize ID card OCR library
        /// </summary>
        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRUnInitIDCardOCR", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInitIDCardOCR();


        /// <summary>
        /// ID card image recognizing
        /// </summary>
        /// <param name="imagePath">ID card image path</param>
        /// <param name="headerFilePath">Saved ID portrait path</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRRecognizeIDCard_OCR", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr RecognizeIDCard_OCR(string imagePath, string headerFilePath);


        /// <summary>
        /// ID code recognizing
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="n_NameType">IdCard type: 0：Unknown；1：first generation；2：second generation；3：Passport； 4：Driver license</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "cardOCRNameByIDCard", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NameByIDCard(int devIndex, int n_NameType);

        #endregion

        #region OCR 
        /// <summary>
        /// Get OCR language count
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "ocrGetLanguageCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLanguageCount(ref int count);


        /// <summary>
        /// Get language
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="name">Language name</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "ocrGetLanguageName", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLanguageName(int index, StringBuilder name);


        /// <summary>
        /// Combine image into OCR list
        /// </summary>
        /// <param name="fileName">Image path</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "ocrAddImageFileToOCRList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InsertImageFileToOCR(string fileName);


        /// <summary>
        /// Combine OCR
        /// </summary>
        /// <param name="output">output path</param>
        /// <param name="type">output file type，based : word,However low version will be ok too(word 2000 etc....)    0 word 1 rtf 2 txt</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "ocrCombineToFile", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CombineOCR(string output, int type);
        #endregion

        #region Key Function
        /// <summary>
        /// Open Keyboard device
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeyOpenDevice();


        /// <summary>
        /// Close keyboard device
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeyCloseDevice();


        /// <summary>
        /// Set auto light s
        /// </summary>
        /// <param name="enabled">Enable Auto light</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeySetAutoLights(bool enabled);


        /// <summary>
        /// Set light state
        /// </summary>
        /// <param name="state">1 on 2 off</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KeySetLedState(int state);


        /// <summary>
        /// Key receive callback function
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KeyRegCallBackKeyRecept(KeyReceptHandler handler);

        #endregion

        #region OTR Function
        /// <summary>
        /// Open OTR library
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Init();


        /// <summary>
        /// Close OTR library
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrUnInit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnInit();


        /// <summary>
        /// Get template count
        /// </summary>
        /// <param name="nTCount">Count</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrGetTemplateCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetTemplateCount(ref int nTCount);


        /// <summary>
        /// Get template information
        /// </summary>
        /// <param name="count">Template index</param>
        /// <param name="chMsg">Return information</param>
        /// <param name="nMsgSize">Buffer size of information</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrGetTemplateInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetTemplateInfo(int count, StringBuilder chMsg, ref int nMsgSize);


        /// <summary>
        /// Recognize file
        /// </summary>
        /// <param name="nIndex">Template index</param>
        /// <param name="chPath">File path</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrRecog", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Recog(int nIndex, string chPath);


        /// <summary>
        /// Get recognize result
        /// </summary>
        /// <param name="nCount">Result count</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrGetResultCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetResultCount(ref int nCount);


        /// <summary>
        /// Get result information
        /// </summary>
        /// <param name="nIndex">Result index</param>
        /// <param name="chName">Recognized feature name</param>
        /// <param name="chResult">Result information</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "otrGetResultInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetResultInfo(int nIndex, StringBuilder chName, StringBuilder chResult);

        #endregion

        #region Other Funciton
        /// <summary>
        /// Check whether support light
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camLightSupport(int devIndex);


        /// <summary>
        /// Set light control
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="bIsLight">When camLightSupport 0</param>
        /// <param name="bIsLaser">When camLightSupport:Light 1:laser</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetLightCtrl(int devIndex, int bIsLight, int bIsLaser);


        /// <summary>
        /// Check whether support 16:2 function
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="isSupport162">return value</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsSupport162(int devIndex, ref int isSupport162);


        /// <summary>
        /// Whether use 16:2 function
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="IsBook">0 disable 1 enable 2 disable 3 enable</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureIsBook(int devIndex, ref int IsBook);


        /// <summary>
        /// Set picture callback function size
        /// </summary>
        /// <param name="devIndex">Device Index</param>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetCallBackImageSize(int devIndex, int width, int height);


        /// <summary>
        /// Set picture callback function size
        /// </summary>
        /// <param name="devIndex">Device Index</param>
        /// <param name="fScale">width(0.1～1）</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camSetCallBackImageSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCallBackImageSize(int devIndex, float fscale);



        /// <summary>
        /// Check whether support Pan/tilt/zoom
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="bIsPZT">Check whether support Pan/tilt/zoom</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsSupportPTZ(int devIndex, ref int bIsPZT);


        /// <summary>
        /// Get device license
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="license">Device license,add one Byte for last position</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camDevGetDevLicense(int devIndex, StringBuilder license);


        /// <summary>
        /// Whether has or not supports intelligent capture
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns>true :intelligent capture is enabled</returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsAutoAiCaptrue(int devIndex);


        /// <summary>
        /// Start finger detection
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="fun">callback function</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartFingleTranslate(int devIndex, callbackFingleTranslate fun);


        /// <summary>
        /// Stop finger detection
        /// </summary>
        /// <param name="index">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopFingleTranslate(int devIndex);


        /// <summary>
        /// Check whether support finger detection
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, EntryPoint = "camIsFingleTrans", CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsCanFingleTrans(int devIndex);


        /// <summary>
        /// Check exposure whether stable
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="status">return value</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool camIsExposureStable(int devIndex, ref int status);



        /// <summary>
        /// Set device dimension type
        /// </summary>
        /// <param name="type">0 mixed devices 1 only dimension devices 2 only 2D devices</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetDiscoverType(int type);


        /// <summary>
        /// Set lamp
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <param name="level">lamp level</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool camSetLamp(int devIndex, int level);


        /// <summary>
        /// Get device password character
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevPassword(int devIndex);


        /// <summary>
        /// Get device user name pcharacter
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevUserName(int devIndex);


        /// <summary>
        /// Get device mac address
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevMacAddress(int devIndex);


        /// <summary>
        /// Get device ip address
        /// </summary>
        /// <param name="devIndex"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevIpAddress(int devIndex);


        /// <summary>
        /// Get device color space
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="yuvFormat"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevYuvFormat(int devIndex, ref int yuvFormat);


        /// <summary>
        /// Get image property
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="para1">Property index:0x00000001 高亮度 brightness 0x00000002 对比度 Contrast 0x00000004 色调 Hue
        ///0x00000008 饱和度 Saturation 0x00000010 清晰度 Sharpness 0x00000020 伽马 Gamma 0x00000040 彩色可用 ColorEnable
        ///0x00000080 白平衡 WhiteBalance 0x00000100 背光补偿 BackLightCompensation 0x00000200 增益 Gain 0x00000400 透视矫正 Pers2spective correction
        ///0x00000800 低照度 Low illuminance 0x00001000 数字光防频闪 Digital light flicker 0x00002000 自动曝光模式 Automatic exposure mode
        ///0x00004000 曝光度 Exposure（0x00008000自动白平衡 Automatic white balance）</param>
        /// <param name="para2">Current subtype index Console device 0: Portable Document Format,PDF，Image display format Image 1</param>
        /// <param name="min">Minimum value</param>
        /// <param name="max">Maximum value</param>
        /// <param name="lvalue">Current value</param>
        /// <param name="ldefault">Default value</param>
        /// <param name="flag">Mark：0：Automatic value 1：Manual value 2：Same type as last value</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetVideoParameter(int devIndex, int para1, int para2, ref int min, ref int max, ref int lvalue, ref int ldefault, ref int flag);


        /// <summary>
        /// Set image property
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="para1">Property index: 0x00000001高亮度 brightness 0x00000002对比度 Contrast 0x00000004色调 Hue 
        ///0x00000008饱和度 Saturation 0x00000010清晰度 Sharpness 0x00000020伽马 Gamma 0x00000040彩色可用 ColorEnable
        ///0x00000080白平衡 WhiteBalance 0x00000100背光补偿 BackLightCompensation 0x00000200增益 Gain 0x00000400透视矫正 Pers2spective correction
        ///0x00000800低照度 Low illuminance 0x00001000数字光防频闪 Digital light flicker 0x00002000自动曝光模式 Automatic exposure mode 
        ///0x00004000曝光度 Exposure（0x00008000自动白平衡 Automatic white balance）</param>
        /// <param name="para2">Current subtype index<Console device 0: Portable Document Format,PDF，Image display format Image 1/param>
        /// <param name="lvalue">Current value，Automatic value 0x10 Manual value 0x11</param>
        /// <param name="flag">Mark：0：Automatic value 1：Manual value 2：Same type as last value</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetVideoParameter(int devIndex, int para1, int para2, int lvalue, int flag);


        /// <summary>
        /// Start audio record
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool InitializeRecord();


        /// <summary>
        /// Whether supports lamp
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <returns>-1：Not support light 0：Support one kind of light（White LED lamp） 1：Lamp has white LED and red laser light</returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsSetLamp(int devIndex);


        /// <summary>
        /// Get light laser supported transparency
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="nMaxLaserShape">return value</param>
        /// <returns>0：Not support（No lamp） 1：Support laser light and horizontal light（White LED lamp）2 ：Support Laser light and vertical light</returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camMaxLaserShape(int devIndex, ref int nMaxLaserShape);


        /// <summary>
        /// Whether supports setting light
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="level">value</param>
        /// <returns>0：No support lamp  1：Lamp is LED only lamp 2：Lamp supports adjusting light level</returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camMaxLampLevel(int devIndex, ref int level);


        /// <summary>
        /// Get lighr
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetLamp(int devIndex);


        /// <summary>
        /// Stop audio record
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool UnInitializeRecord();


        /// <summary>
        /// Rotate preview
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="operationType">1：Anticlockwise rotation  2：Clockwise rotation</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool camSetRotate(int devIndex, int operationType);


        /// <summary>
        /// Set preview windows
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="wndHandle">handle</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetPreviewWindow(int devIndex, IntPtr wndHandle);


        /// <summary>
        /// Remove preview windows
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="hPreviewWindow">handle</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRemovePreviewWindow(int devIndex, IntPtr hPreviewWindow);


        /// <summary>
        /// Enable Visible Area display
        /// </summary>
        /// <param name="devIndex">Device index</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camOptimalPreview(int devIndex);


        /// <summary>
        /// Cancel visible area Display
        /// </summary>
        /// <param name="devIndex">Device index</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camOriginalPreview(int devIndex);


        /// <summary>
        /// Whether supports setting light level
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="lightLevel">light level</param>
        /// <returns>0 Not support  1 Support light  is LED only lamp  2 Support light can ajust light level</returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetLamp(int devIndex, ref int lightLevel);


        /// <summary>
        /// Whether supports rotation
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsDeviceRotate(int devIndex);


        /// <summary>
        /// Whether supports scale
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsDeviceScale(int devIndex);


        /// <summary>
        /// Whether supports highlight
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsDeviceBrightness(int devIndex);


        /// <summary>
        /// Whether supports backlight compensation
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camIsDeviceBacklightcomp(int devIndex);


        /// <summary>
        /// Set preview image rotation
        /// </summary>
        /// <param name="index"></param>
        /// <param name="rotateMode">Rotation type：0 Not rotate 1 90degree 2 180degree 3 270degree 4 Horizontal mirror 5 Horizontal mirror with 90 degree 6 Horizontal mirror with 180 degree 7 Horizontal mirror with 270 degree 8 Vertical mirror 9 Vertical mirror with 90 degree 10 Vertical mirror with 180 degree 11 Vertical mirror with 270degree 12 Horizontal and Vertical mirror 13 Horizontal and Vertical mirror with 90 degree 14 Horizontal and Vertical mirror with 180 degree 15 Horizontal and Vertical mirror with 270 degree</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetImageRotateMode(int devIndex, int rotateMode);


        /// <summary>
        /// Device image data YUV space convert to RGB space
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="pYUV">Input data</param>
        /// <param name="pBGR24">Output data</param>
        /// <param name="width">Image width</param>
        /// <param name="height">Image height</param>
        /// <param name="isRotate">Whether rotete :MAX_VALUE not rotate SystemDrawingImageRotationFlip returned value for rotation</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camYUV420ToRGB(int devIndex, IntPtr pYUV, IntPtr pBGR24, int width, int height, int isRotate);


        /// <summary>
        /// Vertical mirror to image
        /// </summary>
        /// <param name="rgb">RGB buffer</param>
        /// <param name="filpRgb">Buffer after mirror</param>
        /// <param name="width">Image width</param>
        /// <param name="height">Image height</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void FilpImage(IntPtr rgb, IntPtr filpRgb, int width, int height);


        /// <summary>
        /// Image digital zoom +:
        /// </summary>
        /// <param name="devIndex">device index</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camZooIn(int devIndex);


        /// <summary>
        /// Image digital zoom -:
        /// </summary>
        /// <param name="devIndex">device index</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camZoomOut(int devIndex);


        /// <summary>
        /// Get preview image rotation
        /// </summary>
        /// <param name="devIndex">Device index</param>
        /// <returns>Return int</returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetRotate(int devIndex);


        /// <summary>
        /// Set image size
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="width">image width</param>
        /// <param name="height">image height</param>
        /// <param name="currentHwnd">form handle</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool camSetImageSize(int devIndex, int width, int height, IntPtr currentHwnd);

        /// <summary>
        /// Start Real time transfer protocol Streaming Media Protocol  record
        /// </summary>
        /// <param name="url">Address</param>
        /// <param name="outPath">Save path</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartRTSPRecord(string url, string outPath);


        /// <summary>
        /// Stop Real time transfer protocol Streaming Media Protocol  record
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopRTSPRecord();


        /// <summary>
        /// Merge main camera and sencond camera pic
        /// </summary>
        /// <param name="mainCamIndex">Main camera device index</param>
        /// <param name="viceCamIndex">Second camera device index</param>
        /// <param name="vicePosX">Second camera display position to the left of the main camera position (x-coordinate)</param>
        /// <param name="vicePosY">Second camera display position to the left of the main camera position (y coordinate)</param>
        /// <param name="viceWidth">Auxiliary camera display width</param>
        /// <param name="frameSkip">Frame skip processing, 1 said no frame skip,2 represents the processing of frame skip 1/2,3 represents the processing of the frame 2/3</param>
        /// <param name="cbPreview">Register the callback function to get the preview data between the main camera and the sub camera. Width: the original main camera display width + vice camera display width x 2; Height: the original main camera display are + vice camera display in height x 2)</param>
        /// <param name="pParameter">Callback function parameter</param>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void camMergeVideo(int mainCamIndex, int viceCamIndex, int vicePosX, int vicePosY, int viceWidth, int frameSkip, CallBackPreviewImage2 cbPreview, IntPtr pParameter);


        /// <summary>
        /// Start record
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="audioIndex">audio index</param>
        /// <param name="isRecordSubDev">Is record associate device</param>
        /// <param name="path">Save path</param>
        /// <param name="crf">Compress percent:0-51 , 0 lossless 51 lower quanlity</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartUVCRecord(int devIndex, int audioIndex, int isRecordSubDev , string path , int crf);


        /// <summary>
        /// Push frame to record
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <param name="data">data to write</param>
        /// <param name="width">image width</param>
        /// <param name="height">image height</param>
        /// <param name="size">size</param>
        /// <param name="dataType">1 rgb 2 yuv</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camPushRecordFrame(int devIndex, IntPtr data, int width, int height , int size , int dataType );


        /// <summary>
        /// Stop recording
        /// </summary>
        /// <param name="devIndex">device index</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopUVCRecord(int devIndex);


        /// <summary>
        /// Start desktop recording
        /// </summary>
        /// <param name="audioIndex">Audio Index</param>
        /// <param name="left">Left</param>
        /// <param name="top">Top</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="path">Save  path</param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartDesktopRecord(int audioIndex, int left, int top, int width, int height, string path);

        /// <summary>
        /// Stop record desktop
        /// </summary>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopDesktopRecord();


        /// <summary>
        /// Get audio device cout
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetAudioDevsCount();


        /// <summary>
        /// Get audio device name by device index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="audioName"></param>
        /// <returns></returns>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetAudioName(int index, StringBuilder audioName);

        /// <summary>
        /// Set whether to use ffmpeg decoding
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="isDffmpeg">Whether th use ffmpeg decoding: （1 decode with ffmpeg  0 do not use ffmpeg decoding）</param>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void camSetDecodeByFFMPEG(int devIndex , int isDffmpeg );
        #endregion

        #region Properties
        /// <summary>
        /// 是否为独立版本
        /// </summary>
        public static bool IsUnit { get; set; }
        #endregion

    }
}
