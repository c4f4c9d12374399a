// Stand-in for the maker's e-mail library (namespace LanleVel.Controls.EmailManager): lists the mail
// programs registered with Windows (SOFTWARE\Clients\Mail) and hands files to one of them through
// its Simple MAPI entry MAPISendMail, which opens the program's new-mail window with the files
// attached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using LanleVel.Controls.EmailManager.Models;
using Microsoft.Win32;

namespace LanleVel.Controls.EmailManager
{
    public static class EmailHelper
    {
        private const string MailClientsKey = @"SOFTWARE\Clients\Mail";
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;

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
                    foreach (string name in clients.GetSubKeyNames())
                    {
                        if (!names.Contains(name))
                            names.Add(name);
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// Opens a new mail of the program emailKey with the files attached. A program that names
        /// no MAPI library of its own is reached through Windows' mapi32.dll (the default program).
        /// The library stays loaded, since some programs keep their mail window open after the call.
        /// </summary>
        public static EmailResult Send(string emailKey, List<string> files)
        {
            IntPtr library = LoadLibrary(GetMapiLibrary(emailKey));
            if (library == IntPtr.Zero)
                return EmailResult.Failure;

            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr fileDescs = files.Count > 0 ? Marshal.AllocHGlobal(size * files.Count) : IntPtr.Zero;
            try
            {
                IntPtr entry = GetProcAddress(library, "MAPISendMail");
                if (entry == IntPtr.Zero)
                    return EmailResult.Failure;
                var sendMail = (MapiSendMail)Marshal.GetDelegateForFunctionPointer(entry, typeof(MapiSendMail));

                for (int i = 0; i < files.Count; i++)
                {
                    var desc = new MapiFileDesc { position = -1, path = files[i], name = Path.GetFileName(files[i]) };
                    Marshal.StructureToPtr(desc, fileDescs + i * size, false);
                }
                var message = new MapiMessage { fileCount = files.Count, files = fileDescs };
                return (EmailResult)sendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                for (int i = 0; i < files.Count; i++)
                    Marshal.DestroyStructure(fileDescs + i * size, typeof(MapiFileDesc));
                if (fileDescs != IntPtr.Zero)
                    Marshal.FreeHGlobal(fileDescs);
            }
        }

        /// <summary>
        /// The MAPI library the program registered (DLLPathEx, else DLLPath), or mapi32.dll.
        /// </summary>
        private static string GetMapiLibrary(string emailKey)
        {
            if (!string.IsNullOrEmpty(emailKey))
            {
                foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
                {
                    using (RegistryKey client = root.OpenSubKey(MailClientsKey + "\\" + emailKey))
                    {
                        string path = client?.GetValue("DLLPathEx") as string ?? client?.GetValue("DLLPath") as string;
                        if (!string.IsNullOrEmpty(path))
                            return Environment.ExpandEnvironmentVariables(path);
                    }
                }
            }
            return "mapi32.dll";
        }

        #region Native

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int MapiSendMail(IntPtr session, IntPtr uiParam, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress(IntPtr module, string procName);

        #endregion
    }
}
