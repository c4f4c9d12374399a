/*
 * Tests the update check, which reads its server URL from the last settings, the download of the
 * package it offers, and the disk-space check that sets a shared warning flag. Each test writes
 * its own URL under Key_UpdateCheckUrl. Dispose writes back the value read when the instance was
 * built and deletes the download folder. Replies come from a local HttpListener on a free port or
 * from a file read through a file URI. The offer JSON is built by Offer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The update check (the header bar's marker and the update dialog's download) and the
    /// disk-space rule. The header bar, the dialogs and the status bar are WPF: their windows do
    /// not run here.
    /// </summary>
    public class HeaderUpdateTests : IDisposable
    {
        private const string UrlKey = "Key_UpdateCheckUrl";
        /// <summary>
        /// The setting is read at construction, before any test changes it, so Dispose can restore
        /// it.
        /// </summary>
        private readonly string savedUrl = LastSettingHelper.ReadValue<string>(UrlKey);
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SoltaRixUpdateTests_" + Guid.NewGuid().ToString("N"));

        public HeaderUpdateTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            LastSettingHelper.WriteValue(UrlKey, savedUrl);
            Directory.Delete(folder, true);
        }

        private static string Offer(string versionName, string package)
        {
            // fileSize 4 matches the four-byte package served in the first test; apart from the
            // URL, versionName is the only part the tests vary.
            return "{\"desc\":\"Faster capture\",\"fileName\":\"SoltaRix_Setup.exe\",\"fileSize\":4,\"md5\":\"\",\"minSpeedKB\":10,"
                + "\"urlLocal\":null,\"urls\":[\"" + package + "\"],\"verId\":7,\"version\":0,\"versionName\":\"" + versionName + "\"}";
        }

        private static string Newer()
        {
            Version current = UpdateSoftwareService.CurrentVersion;
            return new Version(current.Major, current.Minor, current.Build, current.Revision + 1).ToString();
        }

        [Fact]
        public void The_update_check_asks_the_configured_server_and_downloads_the_offered_package()
        {
            int port = FreePort();
            string baseUrl = "http://127.0.0.1:" + port + "/";
            byte[] package = { 1, 2, 3, 4 };
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(baseUrl);
                listener.Start();
                Task server = Task.Run(() =>
                {
                    // Exactly two requests are served, the check and then the download;
                    // server.Wait later confirms that both arrived.
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext context = listener.GetContext();
                        // The path decides the reply: /check gets offer JSON that points at
                        // /package, and any other path gets the package bytes.
                        byte[] body = context.Request.Url.AbsolutePath == "/check"
                            ? Encoding.UTF8.GetBytes(Offer(Newer(), baseUrl + "package"))
                            : package;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                LastSettingHelper.WriteValue(UrlKey, baseUrl + "check");

                UpdateVersionModel offer = UpdateSoftwareService.GetNewVersion();
                Assert.NotNull(offer);
                Assert.Equal(Newer(), offer.versionName);

                // The package is expected under the offer's fileName in the given folder.
                string path = UpdateSoftwareService.DownloadPackage(offer, folder);
                Assert.True(server.Wait(10000));
                Assert.Equal(Path.Combine(folder, "SoltaRix_Setup.exe"), path);
                Assert.Equal(package, File.ReadAllBytes(path));
            }
        }

        [Fact]
        public void With_no_server_answering_there_is_no_update_and_no_package()
        {
            // Nothing listens on this port, so the request fails and the check must yield no
            // offer.
            string url = "http://127.0.0.1:" + FreePort() + "/";
            LastSettingHelper.WriteValue(UrlKey, url + "check");
            Assert.Null(UpdateSoftwareService.GetNewVersion());

            // An empty URL also yields no offer.
            LastSettingHelper.WriteValue(UrlKey, string.Empty);
            Assert.Null(UpdateSoftwareService.GetNewVersion());

            var offer = new UpdateVersionModel { versionName = Newer(), fileName = "p.zip", urls = new[] { url + "p.zip" } };
            // A failed download returns null and leaves no file of that name behind.
            Assert.Null(UpdateSoftwareService.DownloadPackage(offer, folder));
            Assert.False(File.Exists(Path.Combine(folder, "p.zip")));
        }

        [Fact]
        public void An_update_is_offered_only_for_a_higher_version_read_from_the_reply()
        {
            string reply = Path.Combine(folder, "reply.json");
            // A file URI makes the check read its reply from disk; each step below rewrites that
            // file.
            LastSettingHelper.WriteValue(UrlKey, new Uri(reply).AbsoluteUri);
            Version current = UpdateSoftwareService.CurrentVersion;

            // An equal version, a higher number wrapped in V and _beta, and text that is not JSON
            // each give null.
            File.WriteAllText(reply, Offer(current.ToString(), "http://x/p"));
            Assert.Null(UpdateSoftwareService.GetNewVersion());
            File.WriteAllText(reply, Offer("V" + Newer() + "_beta", "http://x/p"));
            Assert.Null(UpdateSoftwareService.GetNewVersion());
            File.WriteAllText(reply, "not json");
            Assert.Null(UpdateSoftwareService.GetNewVersion());

            // A higher major version, for example 3.0 against a current 2.x, is offered, and the
            // offer carries desc, urls and verId from the reply.
            File.WriteAllText(reply, Offer(new Version(current.Major + 1, 0).ToString(), "http://x/p"));
            UpdateVersionModel offer = UpdateSoftwareService.GetNewVersion();
            Assert.NotNull(offer);
            Assert.Equal("Faster capture", offer.desc);
            Assert.Equal(new[] { "http://x/p" }, offer.urls);
            Assert.Equal(7, offer.verId);
        }

        [Fact]
        public void A_nearly_full_drive_refuses_captures_until_a_check_finds_room()
        {
            string root = Path.GetPathRoot(folder);

            // long.MaxValue bytes can never be free, so the check reports the folder's drive name
            // and raises the shared IsDiskSpaceNotEnough flag.
            Assert.Equal(new DriveInfo(root).Name, DiskManagerHelper.CheckDiskSpace(long.MaxValue, null, string.Empty, folder));
            Assert.True(DiskSpaceWarningViewModel.IsDiskSpaceNotEnough);

            // Needing zero bytes always fits, so the result is null and the flag is cleared; the
            // flag is static, so it keeps the first call's value until this call.
            Assert.Null(DiskManagerHelper.CheckDiskSpace(0, folder));
            Assert.False(DiskSpaceWarningViewModel.IsDiskSpaceNotEnough);
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port; the probe is stopped so the caller
            // can use that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
