// Stand-in for the maker's web library (namespace HttpService): the program's calls to its servers,
// each sent to the URL the caller passes (GET, downloads, form and multipart posts) with
// HttpWebRequest/WebClient, returning the server's reply text as it came.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace HttpService
{
    public class UpdateService
    {
        #region Singleton

        private static readonly UpdateService instance = new UpdateService();

        public static UpdateService Instance
        {
            get { return instance; }
        }

        #endregion

        #region Network

        /// <summary>
        /// True while a network interface other than loopback or a tunnel is up.
        /// </summary>
        public bool CheckInternetConnection()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// The first IPv4 address of this computer, or an empty string when it has none.
        /// </summary>
        public string GetLocalIP()
        {
            foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                    return address.ToString();
            }
            return string.Empty;
        }

        #endregion

        #region Requests

        /// <summary>
        /// GETs the url and returns the reply body (UTF-8).
        /// </summary>
        public string Get(string url)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(url);
            }
        }

        /// <summary>
        /// Downloads the url into the file at path.
        /// </summary>
        public void DownFileByUrl(string url, string path)
        {
            using (var client = new WebClient())
            {
                client.DownloadFile(url, path);
            }
        }

        /// <summary>
        /// POSTs the raw bytes to a card-recognition service that takes its application key and
        /// secret in the x-ti-app-id and x-ti-secret-code headers; returns the reply body.
        /// </summary>
        public string WebClientPostData(string url, string appKey, string appSecret, byte[] data)
        {
            using (var client = new WebClient())
            {
                client.Headers.Add("x-ti-app-id", appKey);
                client.Headers.Add("x-ti-secret-code", appSecret);
                client.Headers.Add(HttpRequestHeader.ContentType, "application/octet-stream");
                return Encoding.UTF8.GetString(client.UploadData(url, "POST", data));
            }
        }

        /// <summary>
        /// Uploads an image for table recognition as multipart form data with the fields of
        /// StrProcessImageReq: model, type and file. Without a file name the part is named image.jpg.
        /// </summary>
        public string STRUploadImage(string url, byte[] image, string model, int type, string fileName)
        {
            var fields = new Dictionary<string, string>
            {
                { "model", model },
                { "type", type.ToString() }
            };
            return PostMultipart(url, fields, "file", string.IsNullOrEmpty(fileName) ? "image.jpg" : fileName, image);
        }

        /// <summary>
        /// Uploads the file at fileName as multipart form data, with the program's name in the
        /// softName field.
        /// </summary>
        public string UpLoadFile(string url, string softName, string fileName)
        {
            var fields = new Dictionary<string, string> { { "softName", softName } };
            return PostMultipart(url, fields, "file", Path.GetFileName(fileName), File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Uploads the picture-book page at imagePath with its JSON request (data field) as multipart
        /// form data and returns the reply body.
        /// </summary>
        public string UploadImgeToTuringPic(string url, string imagePath, string json)
        {
            var fields = new Dictionary<string, string> { { "data", json } };
            return PostMultipart(url, fields, "file", Path.GetFileName(imagePath), File.ReadAllBytes(imagePath));
        }

        /// <summary>
        /// Sends text fields and one file part as multipart/form-data and reads the reply (UTF-8).
        /// </summary>
        private static string PostMultipart(string url, IDictionary<string, string> fields, string fileField, string fileName, byte[] fileData)
        {
            string boundary = "----" + Guid.NewGuid().ToString("N");
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;

            using (var body = new MemoryStream())
            {
                foreach (KeyValuePair<string, string> field in fields)
                {
                    WriteText(body, "--" + boundary + "\r\n"
                        + "Content-Disposition: form-data; name=\"" + field.Key + "\"\r\n\r\n"
                        + field.Value + "\r\n");
                }
                WriteText(body, "--" + boundary + "\r\n"
                    + "Content-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\n"
                    + "Content-Type: application/octet-stream\r\n\r\n");
                body.Write(fileData, 0, fileData.Length);
                WriteText(body, "\r\n--" + boundary + "--\r\n");

                request.ContentLength = body.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    body.WriteTo(requestStream);
                }
            }

            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static void WriteText(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        #endregion

        #region Encryption

        /// <summary>
        /// AES (CBC, PKCS7) of the UTF-8 text; key and iv are UTF-8 too (key 16, 24 or 32 bytes,
        /// iv 16 bytes).
        /// </summary>
        public byte[] AesEncrypt(string text, string key, string iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = Encoding.UTF8.GetBytes(iv);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    return encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }
            }
        }

        #endregion
    }
}
