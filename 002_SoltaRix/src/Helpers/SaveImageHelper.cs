using LanleVel.Log;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Takes the source captures whose results are saved and removes them from the temp folder on
    /// a worker, trying again later while a file is still held open.
    /// </summary>
    public static class SaveImageHelper
    {
        private const int MaxTries = 10;

        private static readonly ConcurrentQueue<Tuple<string, int>> queue = new ConcurrentQueue<Tuple<string, int>>();

        private static int isRunning;

        /// <summary>
        /// Queues the source capture at srcPath; its outputs are saved, so the file is no longer
        /// needed.
        /// </summary>
        public static void AddSaveImage(string srcPath)
        {
            if (string.IsNullOrEmpty(srcPath))
                return;
            queue.Enqueue(Tuple.Create(srcPath, 0));
            if (Interlocked.CompareExchange(ref isRunning, 1, 0) == 0)
                Task.Factory.StartNew(Run);
        }

        private static void Run()
        {
            try
            {
                Tuple<string, int> item;
                while (queue.TryDequeue(out item))
                {
                    try
                    {
                        if (File.Exists(item.Item1))
                            File.Delete(item.Item1);
                    }
                    catch (IOException)
                    {
                        // Still open, for example by a preview: try again a little later.
                        if (item.Item2 + 1 < MaxTries)
                        {
                            Thread.Sleep(500);
                            queue.Enqueue(Tuple.Create(item.Item1, item.Item2 + 1));
                        }
                        else
                        {
                            LogHelper.LogInfo("Source capture kept, still in use: " + item.Item1);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex);
                    }
                }
            }
            finally
            {
                Interlocked.Exchange(ref isRunning, 0);
                if (!queue.IsEmpty && Interlocked.CompareExchange(ref isRunning, 1, 0) == 0)
                    Task.Factory.StartNew(Run);
            }
        }
    }
}
