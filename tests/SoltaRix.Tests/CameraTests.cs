using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SoltaRix.Helpers.Record;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services.Windows;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The camera layer's rules that run without the camera SDK (CamSDK\CmCapture.dll) and WPF:
    /// the devices (MainDevice, SubDevice) themselves hold WPF bitmaps and every device call goes
    /// to the SDK, so they are not built here.
    /// </summary>
    public class CameraTests
    {
        [Fact]
        public void Devices_listed_under_one_name_are_numbered_apart()
        {
            List<string> names = new List<string> { "USB Camera", "Microphone", "USB Camera", "USB Camera", "Doc Camera" };

            new VideoManagerService().DissimilateSameNmae4Collection(names.Count, i => names[i], (i, name) => names[i] = name);

            Assert.Equal(new[] { "USB Camera #1", "Microphone", "USB Camera #2", "USB Camera #3", "Doc Camera" }, names);
        }

        [Fact]
        public void Without_a_loaded_SDK_or_a_device_the_service_calls_no_camera()
        {
            // Any SDK call would throw here: the camera library is not present.
            VideoManagerService service = new VideoManagerService();
            string path = Path.Combine(Path.GetTempPath(), "soltarix-capture.jpg");

            Assert.False(service.Capture(new DeviceModel(), path));
            Assert.False(service.CaptureM(new DeviceModel(), path));
            Assert.True(service.UnInitService());
        }

        [Fact]
        public void Stop_motion_export_answers_its_caller_when_the_recorder_cannot_start()
        {
            string frame = Path.Combine(Path.GetTempPath(), "soltarix-stopmotion-frame.png");
            using (Bitmap bitmap = new Bitmap(8, 6))
                bitmap.Save(frame, System.Drawing.Imaging.ImageFormat.Png);
            int calls = 0;
            try
            {
                VRecordHelper.Instance.StartStopMotionExport(new List<string>(), 10, 25, "none.mp4", () => calls++);
                Assert.Equal(0, calls);

                // The recording library is not here, so the recording cannot start: the caller
                // still hears back at once and no frame is pushed.
                VRecordHelper.Instance.StartStopMotionExport(new List<string> { frame }, 10, 25, Path.Combine(Path.GetTempPath(), "soltarix-stopmotion.mp4"), () => calls++);
                Assert.Equal(1, calls);
                Assert.False(VRecordHelper.IsInserting);
            }
            finally
            {
                File.Delete(frame);
            }
        }
    }
}
