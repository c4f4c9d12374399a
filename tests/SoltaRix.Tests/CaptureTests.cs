/*
 * Runs the capture steps of the navigation pages on small pictures the tests draw, in a new folder
 * for each test, and checks the files that come out. ProcessPhoto calls the photo worker's steps
 * in their order: load, turn for the preview, crop, image setting, watermark, final name, then
 * conversion to the output format. It works on a ServiceModel that NewPhoto fills in, and the
 * constructor registers the extension and JPEG services in IocContainer before any step runs.
 * Other tests call ImageOutputFormatService by path, the edge-fixing rule, the photo page's option
 * lists from the shipped SoftwareConfig.json, and SaveImageHelper's count of shots still in
 * processing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.Windows.Navigation;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The capture pipeline of the navigation pages, as far as it runs without WPF and the camera:
    /// the photo page's worker steps on a picture the test makes, the naming and format rules of
    /// the output, the option rules and the page factories. The pages themselves, their commands,
    /// the timed capture and the camera's cropping are WPF or device and are not run here.
    /// </summary>
    public class CaptureTests : IDisposable
    {
        /// <summary>
        /// A GUID folder for each test instance under one shared parent; Dispose removes only this
        /// folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SoltaRixCaptureTests", Guid.NewGuid().ToString("N"));

        public CaptureTests()
        {
            Directory.CreateDirectory(folder);
            // As App.RegisterServices maps them.
            IocContainer.Register<IFileExtension, FileExtensionService>();
            IocContainer.Register<IJPGCompression, JPGCompressionService>();
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A 40x30 capture: the left half red, the right half blue.
        /// </summary>
        private string MakeCapture()
        {
            string path = Path.Combine(folder, "capture.jpg");
            using (Bitmap bitmap = new Bitmap(40, 30))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // Red covers x 0 to 19 and blue covers x 20 to 39, so a 20-wide crop centred at x
                // 30 keeps only blue.
                graphics.FillRectangle(Brushes.Red, 0, 0, 20, 30);
                graphics.FillRectangle(Brushes.Blue, 20, 0, 20, 30);
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// What the photo page's worker does with one shot cropped to the right half: crop
        /// (NavigationBeforeProcess without its preview scaling, which asks the camera), image
        /// setting and watermark (NavigationImageProcessService without its resize to the camera's
        /// resolution), the final name and the output format. Returns the file written.
        /// </summary>
        private string ProcessPhoto(ServiceModel serviceModel)
        {
            // Src has to be loaded first, because the turn and the crop below both work on it.
            serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
            serviceModel.CroppingModel.Cropping = CroppingEnum.Automatic;
            // The rectangle is given by its centre and size: centre (30, 15), 20 by 30, which
            // spans x 20 to 40 and y 0 to 30, exactly the blue half.
            serviceModel.CroppingModel.ListRect.Add(new MRectR { m_fCenterX = 30, m_fCenterY = 15, m_fWidth = 20, m_fHeight = 30 });
            // The turn comes before the crop; with VideoAngle 90, as in the second test, the
            // written page comes out 30 by 20.
            ImageProcessHelper.Capture_Rotate4Prview(serviceModel);
            ImageProcessHelper.Cropping(serviceModel, serviceModel.CroppingModel, serviceModel.Src, serviceModel.IsManualCropping, serviceModel.IsPunchHoleRemoval, null);
            // One rectangle gives exactly one cropped image, and every step after this works on
            // DstList[0].
            Assert.Single(serviceModel.DstList);
            ImageProcessHelper.Capture_DocImageProcess(serviceModel, 0);
            ImageProcessHelper.Capture_WaterMark(serviceModel, 0);
            // The name is taken before the file is written; the first test's second run gets
            // IMG0002, so the file already written counts toward the number.
            string newPath = PathHelper.GetFinalFilePath(serviceModel, false);
            new ImageOutputFormatService().ImageOutputFormatWithNewPath(serviceModel.DstList[0], newPath,
                serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
            // The model is disposed only after the conversion, which reads DstList[0].
            serviceModel.Dispose();
            return newPath;
        }

        private ServiceModel NewPhoto(OutputFormatEnum format)
        {
            ServiceModel serviceModel = new ServiceModel
            {
                Navigation = NavigationEnum.Photo,
                SrcPath = MakeCapture(),
                CurrentNavigationFolderPath = Path.Combine(folder, "Photo"),
                xDPI = 200,
                yDPI = 200
            };
            // With prefix IMG and numbered names, the first shot in the Photo subfolder becomes
            // IMG0001 and the next IMG0002.
            serviceModel.OutputInfo.Prefix = "IMG";
            serviceModel.OutputInfo.NameFormat = NameFormatEnum.Number;
            serviceModel.OutputInfo.OutputFormat = format;
            return serviceModel;
        }

        [Fact]
        public void Photo_capture_writes_the_cropped_page_to_the_output_folder_under_its_numbered_name()
        {
            string path = ProcessPhoto(NewPhoto(OutputFormatEnum.JPG));

            Assert.Equal(Path.Combine(folder, "Photo", "IMG0001.jpg"), path);
            using (Bitmap written = new Bitmap(path))
            {
                // The size stays at the crop's 20 by 30, because ProcessPhoto leaves out the
                // resize to the camera's resolution.
                Assert.Equal(new Size(20, 30), written.Size);
                Color middle = written.GetPixel(10, 15);
                // JPEG can shift colours slightly, so the check uses ranges rather than exact
                // blue.
                Assert.True(middle.B > 200 && middle.R < 60, "the right (blue) half is kept: " + middle);
            }
            // The next shot takes the next number.
            Assert.EndsWith("IMG0002.jpg", ProcessPhoto(NewPhoto(OutputFormatEnum.JPG)));
        }

        [Fact]
        public void Turned_preview_and_black_and_white_setting_reach_the_written_page()
        {
            ServiceModel serviceModel = NewPhoto(OutputFormatEnum.PNG);
            // A quarter turn, so the 20 by 30 crop is written as 30 by 20.
            serviceModel.VideoAngle = 90;
            serviceModel.OutputInfo.ImageSetting = ImageSettingEnum.BlackAndWhiteDocument;

            string path = ProcessPhoto(serviceModel);

            Assert.EndsWith("IMG0001.png", path);
            using (Bitmap written = new Bitmap(path))
            {
                // The blue half, turned a quarter clockwise as the preview is.
                Assert.Equal(new Size(30, 20), written.Size);
                // This samples x 0, 7, 14, 21 and 28 against y 0, 5, 10 and 15, which is 20
                // pixels; PNG is lossless, so an exact grey of 0 or 255 can be required.
                for (int x = 0; x < written.Width; x += 7)
                    for (int y = 0; y < written.Height; y += 5)
                    {
                        Color c = written.GetPixel(x, y);
                        Assert.True(c.R == c.G && c.G == c.B && (c.R == 0 || c.R == 255), "black or white only: " + c);
                    }
            }
        }

        [Fact]
        public void Output_by_path_names_after_the_highest_number_and_converts_to_the_format()
        {
            string source = MakeCapture();
            string output = Path.Combine(folder, "Out");
            Directory.CreateDirectory(output);
            // An empty DOC0007.jpg: the next number is one above the highest in the folder, even
            // though that file's extension differs from the new one.
            File.WriteAllText(Path.Combine(output, "DOC0007.jpg"), string.Empty);
            ImageOutputFormatService service = new ImageOutputFormatService();

            string png = service.ImageOutputFormatByPath(source, output, "DOC", NameFormatEnum.Number, OutputFormatEnum.PNG, 96, 96);
            string next = service.ImageOutputFormatByPath(source, output, "DOC", NameFormatEnum.Number, OutputFormatEnum.BMP, 96, 96);

            // DOC0008 for the PNG, then DOC0009 once the PNG itself exists.
            Assert.Equal(Path.Combine(output, "DOC0008.png"), png);
            using (Image image = Image.FromFile(png))
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Png.Guid, image.RawFormat.Guid);
            Assert.Equal(Path.Combine(output, "DOC0009.bmp"), next);
            Assert.True(File.Exists(next));
            string tif = service.ImageOutputFormatByPath(source, output, "DOC", NameFormatEnum.Number, OutputFormatEnum.TIF, 96, 96);
            using (Image image = Image.FromFile(tif))
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Tiff.Guid, image.RawFormat.Guid);
        }

        [Fact]
        public void Output_by_path_by_date_never_replaces_a_file_and_only_names_sound()
        {
            string source = MakeCapture();
            string output = Path.Combine(folder, "Dated");
            ImageOutputFormatService service = new ImageOutputFormatService();

            string first = service.ImageOutputFormatByPath(source, output, "IMG_", NameFormatEnum.DateTime, OutputFormatEnum.PNG, 96, 96);
            string second = service.ImageOutputFormatByPath(source, output, "IMG_", NameFormatEnum.DateTime, OutputFormatEnum.PNG, 96, 96);
            string wav = service.ImageOutputFormatByPath(source, output, "IMG_", NameFormatEnum.DateTime, OutputFormatEnum.Wav, 96, 96);

            Assert.Matches(@"^IMG_\d{14}\.png$", Path.GetFileName(first));
            // Both calls can fall in the same second and so give the same 14-digit stamp, yet the
            // second name differs, so a name in use is never reused.
            Assert.NotEqual(first, second);
            Assert.True(File.Exists(first) && File.Exists(second));
            // The speech export only takes a name from it.
            Assert.EndsWith(".wav", wav);
            Assert.False(File.Exists(wav));
            // A source file that does not exist gives an empty string instead of throwing.
            Assert.Equal(string.Empty, service.ImageOutputFormatByPath(Path.Combine(folder, "missing.jpg"), output, "IMG_", NameFormatEnum.Number, OutputFormatEnum.PNG, 96, 96));
        }

        [Fact]
        public void Edge_fixing_is_offered_only_where_the_cropping_finds_the_page_edges()
        {
            IOptionIsEnabled rule = new OptionIsEnabledService();

            Assert.True(rule.EdgeFixingIsEnabledByCropping(CroppingEnum.Automatic));
            // A mode the rule does not list is enabled.
            Assert.True(rule.EdgeFixingIsEnabledByCropping(CroppingEnum.Custom));
            // None is the only mode tested here that turns edge fixing off.
            Assert.False(rule.EdgeFixingIsEnabledByCropping(CroppingEnum.None));
        }

        [Fact]
        public void Photo_page_restores_its_saved_options_from_the_shipped_lists()
        {
            // Photo's Initailized* read the options of the configuration and pick the saved one.
            SoftwareModel config = JsonConvert.DeserializeObject<SoftwareModel>(
                File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "SoftwareConfig.json")));

            // Each list comes from the configuration's photo-page entries for its option type.
            var cropping = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(config.CroppingCollectionForPhoto);
            var output = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(config.OutputFormatCollectionForPhoto);
            var effect = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(config.ImageSettingCollectionForPhoto);
            var timing = ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(config.TimingOptionCollectionForPhoto);

            // Looking up by a setting key must give the option whose enum name equals the value
            // LastSettingHelper has stored under that key.
            Assert.Equal(LastSettingHelper.ReadValue<string>("Photo_Crop"), NavigationHelper.GetCroppingOptionByKey(cropping, "Photo_Crop").CroppingMode.ToString());
            Assert.Equal(LastSettingHelper.ReadValue<string>("Photo_Output"), NavigationHelper.GetOutputOptionByKey(output, "Photo_Output").OutputFormatMode.ToString());
            Assert.Equal(LastSettingHelper.ReadValue<string>("Photo_Effect"), NavigationHelper.GetImageSettingOptionByKey(effect, "Photo_Effect").ImageSettingMode.ToString());
            Assert.Equal(LastSettingHelper.ReadValue<string>("Photo_Timing"), NavigationHelper.GetTimmingOptionByKey(timing, "Photo_Timing").TimingMode.ToString());
            // The photo worker writes one picture a crop: every format offered is a picture.
            Assert.All(output, o => Assert.NotEqual(string.Empty, new FileExtensionService().GetExtensionNameFromType(o.OutputFormatMode, true)));
            // The nested initializer sets OutputFormat on the OutputInfo the new ServiceModel
            // already holds; it does not make a new one.
            Assert.All(output, o => Assert.True(FileHelper.CheckIsImage(new ServiceModel { OutputInfo = { OutputFormat = o.OutputFormatMode } }), o.OutputFormatMode + " is no picture"));
        }

        [Fact]
        public void Capture_pauses_when_the_shots_in_processing_reach_their_most_and_resumes_when_all_are_saved()
        {
            // ExcuteAction counts each shot taken; every page's worker ends a shot with AddSaveImage.
            var published = new List<IsEnableMaxProcEvetArgs>();
            EventHandler<IsEnableMaxProcEvetArgs> handler = (sender, e) => published.Add(e);
            EventAggregator<IsEnableMaxProcEvetArgs>.Instance.Event += handler;
            try
            {
                // Exactly MaxProcessNum shots, each a small file, so the test can see later that
                // AddSaveImage removed it.
                string[] shots = Enumerable.Range(0, SaveImageHelper.MaxProcessNum).Select(i => Path.Combine(folder, "shot" + i + ".jpg")).ToArray();
                foreach (string shot in shots)
                {
                    File.WriteAllText(shot, shot);
                    // The check comes before each add, so nothing is published until the last add
                    // reaches the limit; with a limit of 3, for example, the event comes on the
                    // third add.
                    Assert.Empty(published);
                    SaveImageHelper.AddProcessImage();
                }
                // One event, with IsEnable false: capture is paused.
                Assert.False(Assert.Single(published).IsEnable);

                foreach (string shot in shots.Skip(1))
                    SaveImageHelper.AddSaveImage(shot);
                // Saving every shot but the first publishes nothing more; only the save that
                // brings the count back to 0 resumes capture.
                Assert.Single(published);
                SaveImageHelper.AddSaveImage(shots[0]);

                Assert.Equal(2, published.Count);
                Assert.True(published[1].IsEnable);
                // The resume event carries the current count, now 0, and the limit as the total.
                Assert.Equal(0, published[1].CurProcessNum);
                Assert.Equal(SaveImageHelper.MaxProcessNum, published[1].AllProcessNum);
                Assert.All(shots, shot => Assert.False(File.Exists(shot)));
            }
            finally
            {
                // The aggregator is a static instance that other tests share, so a handler left
                // subscribed would collect their events; it is removed in finally, even when an
                // assert fails.
                EventAggregator<IsEnableMaxProcEvetArgs>.Instance.Event -= handler;
            }
        }
    }
}
