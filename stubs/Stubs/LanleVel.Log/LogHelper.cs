// Stand-in for the maker's logging library (LanleVel.Log): appends dated lines to a log file of
// the day where the program's log export reads it: %TEMP%\Log\<ProductName>\<yyyy-MM-dd>.txt.
using System;
using System.IO;
using System.Reflection;

namespace LanleVel.Log
{
    public static class LogHelper
    {
        private static readonly object sync = new object();

        public static string LogFolder { get; } = Path.Combine(Environment.GetEnvironmentVariable("TEMP") ?? Path.GetTempPath(), "Log",
            Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? "");

        public static void LogInfo(string message)
        {
            Write("INFO", message);
        }

        public static void LogError(string message)
        {
            Write("ERROR", message);
        }

        public static void LogError(Exception exception)
        {
            Write("ERROR", exception?.ToString());
        }

        private static void Write(string level, string message)
        {
            lock (sync)
            {
                try
                {
                    Directory.CreateDirectory(LogFolder);
                    string file = Path.Combine(LogFolder, DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
                    File.AppendAllText(file, string.Format("{0:HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
                }
                catch (Exception)
                {
                    // A log that can't be written must not stop the program.
                }
            }
        }
    }
}
