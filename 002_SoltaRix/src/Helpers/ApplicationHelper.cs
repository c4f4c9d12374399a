using LanleVel.Log;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Runs work on the UI thread and answers questions about the system.
    /// </summary>
    public static class ApplicationHelper
    {
        #region Dispatcher

        /// <summary>
        /// Runs action on the UI thread and waits for it; on the UI thread it runs at once.
        /// </summary>
        public static void Invoke(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        /// <summary>
        /// Queues action on the UI thread without waiting.
        /// </summary>
        public static void BeginInvoke(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
                action();
            else
                dispatcher.BeginInvoke(action);
        }

        #endregion Dispatcher

        #region System

        /// <summary>
        /// True for an absolute http, https or ftp address.
        /// </summary>
        public static bool CheckURL(string url)
        {
            Uri uri;
            if (string.IsNullOrWhiteSpace(url) || !Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri))
                return false;
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp;
        }

        /// <summary>
        /// Writes the newest entries of the Windows Application and System event logs into
        /// Application.log and System.log in logDir.
        /// </summary>
        public static void CreateSystemEventLog(string logDir)
        {
            const int maxEntries = 1000;
            foreach (string logName in new[] { "Application", "System" })
            {
                try
                {
                    using (EventLog eventLog = new EventLog(logName))
                    {
                        var entries = eventLog.Entries.Cast<EventLogEntry>().Reverse().Take(maxEntries);
                        StringBuilder text = new StringBuilder();
                        foreach (EventLogEntry entry in entries)
                        {
                            text.AppendLine(string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}", entry.TimeGenerated, entry.EntryType, entry.Source, entry.Message));
                        }
                        File.WriteAllText(Path.Combine(logDir, logName + ".log"), text.ToString(), Encoding.UTF8);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
        }

        /// <summary>
        /// The Windows product name, such as "Windows 10 Pro"; the OS version text when the
        /// registry does not tell.
        /// </summary>
        public static string GetCurrentWindowsVersion()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    string name = key?.GetValue("ProductName") as string;
                    if (!string.IsNullOrEmpty(name))
                        return name;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            return Environment.OSVersion.VersionString;
        }

        #endregion System
    }
}
