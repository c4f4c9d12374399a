/*
 * Runs figure translation. The OCR SDK recognises an image into a temporary text file, and the
 * text is cleaned and sent to BaiduTranslateSvc. The result goes to UI callbacks on the
 * dispatcher, and text-to-speech audio may be downloaded and played through a MediaPlayer.
 * AutoFigTransCallBack drives the same pipeline from a native callback: it captures a camera
 * frame, segments text from two given points and starts a translation unless one is running,
 * reporting through three events. IsRecoging stops runs from overlapping, and Init must run before
 * playback because it creates the player.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Models.SubWindows;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using HttpService;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;

namespace SoltaRix.Services.VisualizerNavigation
{
    public class FigTranslateSvc
    {
        public static FigTranslateSvc Instance => instance;

        /// <summary>
        /// Single shared instance, created when the type is first used and reached through
        /// Instance.
        /// </summary>
        private static FigTranslateSvc instance = new FigTranslateSvc();

        private string curOCRDirectoryName;

        /// <summary>
        /// Default pair English to Simplified Chinese. NCode goes to the translator, while Name is
        /// the language passed to the OCR conversion.
        /// </summary>
        private FigTransLanguage srcLanguage = new FigTransLanguage {NCode = "en", Name = "English"};
        private FigTransLanguage destLanguage = new FigTransLanguage {NCode = "zh", Name = "Simplified chinese"};

        public event EventHandler<AutoFigTransResultEventArg> AutoFigTransResultHanle;

        public event EventHandler<EventArgs> AutoFigTransFailedHandle;

        public event EventHandler<EventArgs> AutoFigTransBeginHandle;

        public string CurOCRDirectoryName
        {
            get { return curOCRDirectoryName; }
            set { curOCRDirectoryName = value; }
        }

        public FigTransLanguage SrcLanguage
        {
            get { return srcLanguage; }
            set { srcLanguage = value; }
        }

        public FigTransLanguage DestLanguage
        {
            get { return destLanguage; }
            set { destLanguage = value; }
        }

        /// <summary>
        /// Playback thread for the current MP3. It is replaced on every play and cleared by
        /// AbortMp3Thread.
        /// </summary>
        private Thread thread { get; set; }

        private MediaPlayer player;
        private string mp3Path { get; set; }
        /// <summary>
        /// Set by MediaOpened and cleared by MediaEnded and by the stop paths, so Stop and Close
        /// run only on a player that opened media.
        /// </summary>
        private bool playerIsOpen = false;

        /// <summary>
        /// Rectangles drawn onto the image by SaveRects.
        /// </summary>
        public List<MRectR> mRectRs = new List<MRectR>();

        /// <summary>
        /// True from the start of OCR until FigTranslate reaches a result or a failure.
        /// AutoFigTransCallBack skips starting a translation while it is set.
        /// </summary>
        public bool IsRecoging { get; set; }

        /// <summary>
        /// Sets the OCR working directory to the executing assembly's name, which FigTranslate also
        /// uses in its temporary output path, and creates the player with its open and end
        /// handlers.
        /// </summary>
        public void Init()
        {
            var assemblyName = Assembly.GetExecutingAssembly().GetName();
            string name = assemblyName.Name;
            CurOCRDirectoryName = name;
            CmOCRSDKHelper.CmOCRSDK_SetCurDirectory(CurOCRDirectoryName);
            player = new MediaPlayer();
            player.MediaOpened += Player_MediaOpened;
            player.MediaEnded += Player_MediaEnded;
        }

        /// <summary>
        /// Removes line breaks and tabs, then deletes every character in the bracketed set. For
        /// example, "a-b\n[c]" becomes "abc".
        /// </summary>
        public string SpecialCode(string s)
        {
            var str = s.Replace("\n", "").Replace("\t", "").Replace("\r", "");
            return Regex.Replace(str, @"[\[\]\^\-_×――(^)$%~!/@#$…&%￥<>《》|【】■♦＝'｀：•`·\""‘’“”-]", "");
        }

        /// <summary>
        /// Shows a progress window, then draws every rectangle in mRectRs onto the loaded image
        /// with a fixed colour and thickness on a background task. The continuation saves and
        /// releases the image, queues the window's Close on the dispatcher and shows a tip with the
        /// save path. When called on the UI thread, the queued Close runs after the Show at the end
        /// of this method.
        /// </summary>
        public void SaveRects(string imagePath, string savePath)
        {
            var processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
            Window processWindow = null;
            var langDic = LanguageHelper.CurrentPackage;
            processWindow = processWindowFactory.CreateOnlyProcessWindow(langDic["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, false);
            IntPtr imageSrc = CmImageHelper.mcvLoadImage(imagePath);
            Task.Factory.StartNew(() => {
                foreach (var item in mRectRs)
                {
                    CmImageHelper.mcvDrawRectR(imageSrc, item, new MColor() { m_nR = 59, m_nG = 153, m_nB = 252 }, 5);
                }
            }).ContinueWith(r=> {
                CmImageHelper.mcvSaveImage(savePath,imageSrc,-1,-1,75,false);
                CmImageHelper.mcvReleaseImage(imageSrc);
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    processWindow.Close();
                }));
                ShowDialogHelper.ShowAutoCloseWindow("","", LanguageHelper.CurrentPackage["Key_Translator_RectAddSuccessTip"] + savePath);
            });
           
            processWindow.Show();
        }

       

        public void FigTranslate(string imgPath, NavigationEnum navigation, bool isPlayAudio, Action<string> ocrAction, Action<string, string, string, TransResp, bool> uiAction, Action failAction)
        {

            string res = string.Empty;
            var fileName = Path.GetFileNameWithoutExtension(imgPath);
            // Example: for C:\img\page1.jpg the text lands in the temp folder under
            // OCRTempFile\<CurOCRDirectoryName>\page1.txt.
            string ocrDesPath = System.IO.Path.GetTempPath() + "\\OCRTempFile" + @"\" +CurOCRDirectoryName +@"\"+ fileName + ".txt";
            string content = "";
            Task.Factory.StartNew(() => {
                IsRecoging = true;
                // Orientation preprocessing is switched on before OCR, and ProcessOCR switches it
                // off again once conversion has finished.
                OpenOrientationInExport(true);
                // ProcessOCR blocks while it polls for the result, so it runs on this background
                // task rather than the caller's thread.
                return ProcessOCR(new List<string>() { imgPath },ocrDesPath,SrcLanguage.Name);
            }).ContinueWith(r=> {
                if (r.Result)
                {
                    content = File.ReadAllText(ocrDesPath);
                    content = SpecialCode(content);
                    var ishasAudio = false;
                    // Cleaned text of 6000 characters or more is not translated and goes down the
                    // failure path.
                    if (content.Length >= 6000)
                    {
                        IsRecoging = false;
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], "The original content is too long");
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            failAction?.Invoke();
                        }));
                        return;
                    }
                    // Empty cleaned text is treated like an OCR failure in the else branch below.
                    if (!string.IsNullOrEmpty(content))
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            // The recognised text reaches the page before the translation request
                            // starts.
                            ocrAction?.Invoke(content);
                        }));
                        var resStr = BaiduTranslateSvc.Translate(content, SrcLanguage.NCode, DestLanguage.NCode);
                        // No reply (null) leaves the model null: the page shows the failure and
                        // IsRecoging is cleared below, so the next request can run.
                        var resModel = resStr == null ? null : JsonConvert.DeserializeObject<TransResp>(resStr);
                        if (resModel != null && resModel.trans_result != null)
                        {
                            // Only the first result entry is used. The audio that is played comes
                            // from its dst_tts field, which is held in srcTTSUrl.
                            res = resModel.trans_result.FirstOrDefault().dst;
                            var destTTSUrl = resModel.trans_result.FirstOrDefault().src_tts;
                            var srcTTSUrl = resModel.trans_result.FirstOrDefault().dst_tts;
                            // Audio is fetched only when a URL exists, the caller asked for audio
                            // and the text is at most 500 characters. The non-short-circuit &
                            // gives the same result as && for these bools.
                            if (!string.IsNullOrEmpty(srcTTSUrl) & isPlayAudio && content.Length <= 500)
                            {
                                ishasAudio = PlayMp3(srcTTSUrl, navigation, "TTSMP3");
                            }
                            else {
                                ishasAudio = false;
                            }
                        }
                        IsRecoging = false;
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            // res stays empty when there is no model, so uiAction then gets the
                            // raw reply and a null model.
                            uiAction?.Invoke(content, res, resStr, resModel, ishasAudio);
                        }));

                    }
                    else
                    {
                        IsRecoging = false;
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["Key_Translator_RecogFailedTip"], LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"]);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            failAction?.Invoke();
                        }));
                    }
                }
                else
                {
                    IsRecoging = false;
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["Key_Translator_RecogFailedTip"], LanguageHelper.CurrentPackage["IDCARDFAILURETIPKEY"]);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        failAction?.Invoke();
                    }));
                }


            });



        }


        /// <summary>
        /// state is the number of MPoint structs at mPoints. It raises the begin event, captures
        /// the current frame to a file and loads it. It reads the native points and puts the first
        /// two into an MBookInfo, using the first point twice when only one is given. It runs
        /// mcvText_seg and reads the struct back. It returns false only when mPoints is zero.
        /// Otherwise it returns true, even when a running recognition means no translation starts.
        /// </summary>
        public bool AutoFigTransCallBack(int state, IntPtr mPoints)
        {
            AutoFigTransBeginHandle?.Invoke(this, null);
            var VisualizerImagePath =PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.Visualizer, "FigTrans");
            var dir = Path.GetDirectoryName(VisualizerImagePath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            var vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            vm.GetCapturePicture(VisualizerImagePath, vm.MainDeviceScene.CurrentDevice);
            var src = CmImageHelper.mcvLoadImage(VisualizerImagePath);
            IntPtr resIntptr = IntPtr.Zero;
            // With no points there is nothing to segment, so only the failure event is raised.
            if (mPoints == IntPtr.Zero)
            {
                AutoFigTransFailedHandle?.Invoke(this, null);
                return false;
            }
            MPoint[] mmPoints = new MPoint[state];
            for (Int32 i = 0; i < state; i++)
            {
                // Each struct is read at its byte offset, i times the marshalled size of MPoint.
                IntPtr ip = IntPtr.Add(mPoints, i * Marshal.SizeOf(typeof(MPoint)));
                mmPoints[i] = (MPoint)Marshal.PtrToStructure(ip, typeof(MPoint));
            }
            var info = new MBookInfo();
            info.Top = new MPoint[5000];
            MPoint ptop1 = new MPoint();
            ptop1.X = mmPoints[0].X;
            ptop1.Y = mmPoints[0].Y;
            info.Top[0] = ptop1;
            LogHelper.LogInfo("Mpoint1=>x:" + mmPoints[0].X + ",  y:" + mmPoints[0].Y);
            MPoint ptop2 = new MPoint();
            if (state > 1)
            {
                ptop2.X = mmPoints[1].X;
                ptop2.Y = mmPoints[1].Y;
                LogHelper.LogInfo("Mpoint2=>x:" + mmPoints[1].X + ",  y:" + mmPoints[1].Y);
            }
            else
            {
                ptop2.X = mmPoints[0].X;
                ptop2.Y = mmPoints[0].Y;
            }
            info.Top[1] = ptop2;
            // Only two of the Top entries are filled, and TopCount tells the native side to use
            // those two.
            info.TopCount = 2;
        
            int size = Marshal.SizeOf(info);
            IntPtr pmPoints = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(info, pmPoints, true);

            resIntptr = CmImageHelper.mcvText_seg(src, pmPoints);
            CmImageHelper.mcvReleaseImage(src);
            // The struct is read back from the same buffer, so ppp holds what mcvText_seg wrote
            // into it; the buffer is then freed.
            var ppp = (MBookInfo)Marshal.PtrToStructure(pmPoints, typeof(MBookInfo));
            Marshal.FreeHGlobal(pmPoints);

            // Text is found only when the struct read back has a non-empty Top and a positive
            // TopCount. The segmented image is then saved and released before translation.
            if (ppp.Top != null && ppp.Top.Length > 0 && ppp.TopCount > 0)
            {
                var visualizerSaveImagePath = PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.Visualizer, "FigTransImage");
                var visiulizerPath = Path.GetDirectoryName(visualizerSaveImagePath);
                if (!Directory.Exists(visiulizerPath))
                {
                    Directory.CreateDirectory(visiulizerPath);
                }
                CmImageHelper.mcvSaveImage(visualizerSaveImagePath, resIntptr, -1, -1, 75, false);
                CmImageHelper.mcvReleaseImage(resIntptr);
                if (!FigTranslateSvc.Instance.IsRecoging)
                {
                    // Audio is requested here, and no OCR callback is passed. The result event
                    // carries the text, translation and model, but not the raw reply or the audio
                    // flag.
                    FigTranslate(visualizerSaveImagePath, NavigationEnum.Visualizer, true, null, (content, res, jsonstr, resModel, ishasAudio) => {
                        AutoFigTransResultHanle?.Invoke(this, new AutoFigTransResultEventArg { Content = content, Res = res, ResModel = resModel });
                    }, () => {
                        AutoFigTransFailedHandle?.Invoke(this, null);
                    });
                }
            }
            else
            {
                AutoFigTransFailedHandle?.Invoke(this, null);
                CmImageHelper.mcvReleaseImage(resIntptr);
            }

            return true;
        }

        /// <summary>
        /// Downloads the URL into a new GUID-named MP3 under the temp folder's navigation and
        /// directory subfolders. It stops any current playback and starts a new playback thread on
        /// that file.
        /// </summary>
        public void GetPlayMp3(string url,NavigationEnum navigation,string dicrctoryName)
        {
            string mp3Name = Guid.NewGuid().ToString() + ".mp3";
            mp3Path = Path.Combine(PathHelper.GetTempFolderPath(), Path.Combine(navigation.ToString(), dicrctoryName), mp3Name);
            //根据具体路径获取文件目录
            var dir = Path.GetDirectoryName(mp3Path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            UpdateService.Instance.DownFileByUrl(url, mp3Path);
            FigTranslateSvc.Instance.AbortMp3Thread();
            thread = new Thread(Mp3PlayFuc);
            thread.Start(mp3Path);
        }
        /// <summary>
        /// Sends a POST to the TTS URL with a 6-second timeout and streams the reply into a new
        /// GUID-named MP3 in 200 KB chunks. It then reads the file back as text. If the text holds
        /// both "error_code" and "92003" it returns false without playing. Any exception also
        /// returns false. Otherwise it restarts playback on the file and returns true.
        /// </summary>
        public bool PlayMp3(string destTTSUrl,NavigationEnum navigation,string dicrctoryName)
        {       //从百度TTS获取MP3文件
            try
            {
                var webRequest = (HttpWebRequest)WebRequest.Create(destTTSUrl);
                webRequest.Method = "POST";
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.UserAgent = null;
                webRequest.Timeout = 6000;
                var s = (HttpWebResponse)webRequest.GetResponse();
                var dataStream = s.GetResponseStream();
                string mp3Name = Guid.NewGuid().ToString() + ".mp3";
                mp3Path = Path.Combine(PathHelper.GetTempFolderPath(), Path.Combine(navigation.ToString(), dicrctoryName), mp3Name);
                //根据具体路径获取文件目录
                var dir = Path.GetDirectoryName(mp3Path);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                int bufferSize = 1024 * 200;
                byte[] buffer = new byte[bufferSize];
                // The GUID name makes the file new, so OpenOrCreate never writes over an earlier
                // download.
                using (var  fs = new FileStream(mp3Path, FileMode.OpenOrCreate))
                {
                    int readLength = dataStream.Read(buffer, 0, bufferSize);
                    while (0 < readLength)
                    {
                        fs.Write(buffer, 0, readLength);
                        readLength = dataStream.Read(buffer, 0, bufferSize);
                    }
                    fs.Close();
                }
                dataStream.Close();
                webRequest.Abort();
                var verifyStr = File.ReadAllText(mp3Path, Encoding.UTF8);
                if (verifyStr.Contains("error_code") && verifyStr.Contains("92003"))
                {
                    return false;
                }
                FigTranslateSvc.Instance.AbortMp3Thread();
                thread = new Thread(Mp3PlayFuc);
                thread.Start(mp3Path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Plays mp3Path again, the file from the last download. If nothing has been downloaded
        /// yet, the path is null and Mp3PlayFuc opens nothing.
        /// </summary>
        public void RePlay()
        {
            FigTranslateSvc.Instance.AbortMp3Thread();
            thread = new Thread(Mp3PlayFuc);
            thread.Start(mp3Path);
        }

        /// <summary>
        /// Does nothing when no playback thread exists. Otherwise it aborts the thread, clears it
        /// and queues the player's stop on the dispatcher, because the player is driven there.
        /// </summary>
        public void AbortMp3Thread()
        {
                if (thread != null)
                {
                    thread.Abort();
                    thread = null;
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        if (playerIsOpen)
                        {
                            player.Stop();
                            player.Close();
                            playerIsOpen = false;
                        }

                    }));
                }
        }        

        /// <summary>
        /// The thread only queues work. Opening and playing happen on the dispatcher, which first
        /// stops any open media so only one file plays.
        /// </summary>
        private void Mp3PlayFuc(object mp3Path)
        {
            
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    if (playerIsOpen)
                    {
                        player.Stop();
                        player.Close();
                        playerIsOpen = false;
                    }
                    if (mp3Path != null)
                    {
                        player.Open(new Uri(mp3Path.ToString()));
                        player.Play();
                    }
                }));
        }

        private void Player_MediaEnded(object sender, EventArgs e)
        {
            playerIsOpen = false;
        }

        private void Player_MediaOpened(object sender, EventArgs e)
        {
            playerIsOpen = true;
        }

        /// <summary>
        /// Switches only the second preprocessing flag. The other arguments are passed as fixed
        /// values on every call.
        /// </summary>
        public void OpenOrientationInExport(bool value)
        {
            CmOCRSDKHelper.CmOCRSDK_SetPreprocessingParameters(false, value, false, false, 0, false);
        }

        /// <summary>
        /// Starts a task that adds the files to the recognition list, converts them to dstPath and
        /// turns orientation off. The calling thread checks every 500 ms until ret moves off the
        /// -99 starting value. Only a return of 0 counts as success.
        /// </summary>
        public bool ProcessOCR(List<string> srcPath, string dstPath, string language)
        {
            int ret = -99;
            Task.Factory.StartNew(()=> {
                foreach (var item in srcPath)
                {
                    CmOCRSDKHelper.CmOCRSDK_AddFileToRecognizeList(item);
                }

                ret = CmOCRSDKHelper.CmOCRSDK_ConvertToFile(dstPath, language);
                OpenOrientationInExport(false);
            });
            while (ret == -99)
            {
                Thread.Sleep(500);
            };
            LogHelper.LogInfo("ProcessOCR res:" + ret);
            if (ret != 0)
            {
                return false;
            }
            else
                return true;
        }




    }
}
