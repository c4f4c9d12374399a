// Stand-in for the maker's e-mail library (namespace LanleVel.Controls.EmailManager). No mail
// program or server is reached: GetEmailNameCollection lists the mail programs registered with
// Windows (SOFTWARE\Clients\Mail), and Send writes the message it is given (the mail program it is
// addressed through and the files attached) as a text file into OutboxFolder, where it can be read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanleVel.Controls.EmailManager.Models;
using Microsoft.Win32;

namespace LanleVel.Controls.EmailManager
{
    public static class EmailHelper
    {
        private const string MailClientsKey = @"SOFTWARE\Clients\Mail";

        /// <summary>
        /// The folder Send writes its messages to.
        /// </summary>
        public static string OutboxFolder { get; set; } = Path.Combine(Path.GetTempPath(), "SoltaRix", "Outbox");

        /// <summary>
        /// Names of the installed mail programs, the default one first.
        /// </summary>
        public static ICollection<string> GetEmailNameCollection()
        {
            var names = new List<string>();
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey clients = root.OpenSubKey(MailClientsKey))
                {
                    if (clients == null)
                        continue;
                    string defaultName = clients.GetValue(null) as string;
                    if (!string.IsNullOrEmpty(defaultName) && !names.Contains(defaultName))
                        names.Insert(0, defaultName);
                    foreach (string name in clients.GetSubKeyNames().Where(n => !names.Contains(n)))
                        names.Add(name);
                }
            }
            return names;
        }

        /// <summary>
        /// Writes a message through the mail program emailKey with the files attached: a line
        /// "To: emailKey", then a line "Attachment: path" a file. AttachmentNotFound when a file
        /// is missing (nothing is written).
        /// </summary>
        public static EmailResult Send(string emailKey, List<string> files)
        {
            if (files.Any(f => !File.Exists(f)))
                return EmailResult.AttachmentNotFound;
            Directory.CreateDirectory(OutboxFolder);
            string message = Path.Combine(OutboxFolder, DateTime.Now.ToString("yyyyMMdd_HHmmss_") + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(message, new[] { "To: " + emailKey }.Concat(files.Select(f => "Attachment: " + f)));
            return EmailResult.Success;
        }
    }
}
