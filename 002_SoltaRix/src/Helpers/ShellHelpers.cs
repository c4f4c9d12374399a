/*
 * Opens paths with their registered program, and runs a shell context-menu verb on files without
 * showing any menu. ShowContextMenu groups the files by folder, and InvokeVerb drives the Windows
 * shell COM chain for each group. That chain turns each path into an item ID list, binds to the
 * parent IShellFolder, gets one IContextMenu for all the children, fills a hidden popup menu and
 * invokes the verb by name. Every native handle and interface pointer is released in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Opens files and URLs with their registered program, and runs an Explorer context-menu verb
    /// ("print", "properties") on a set of files through the shell's IContextMenu.
    /// </summary>
    public class ShellHelpers
    {
        #region Open

        /// <summary>
        /// Opens a file, folder or URL with the program Windows has registered for it.
        /// </summary>
        public static void StartProcess(string path)
        {
            // UseShellExecute must be true for a document or URL to open with its associated
            // program instead of being started as an executable.
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        #endregion

        #region Context menu

        /// <summary>
        /// Runs the context-menu verb on the files, as if it were chosen from Explorer's menu for
        /// them at the screen point pos. Files of one folder get one command, so "properties" of
        /// several files shows one sheet for all of them.
        /// </summary>
        public void ShowContextMenu(FileInfo[] files, string verb, System.Drawing.Point pos)
        {
            // Grouping ignores case, so "C:\A" and "c:\a" become one group; each group is a
            // separate shell invocation.
            foreach (IGrouping<string, FileInfo> folder in files.GroupBy(f => f.DirectoryName, StringComparer.OrdinalIgnoreCase))
                InvokeVerb(folder.ToArray(), verb, pos);
        }

        private static void InvokeVerb(FileInfo[] files, string verb, System.Drawing.Point pos)
        {
            // Every ID list SHParseDisplayName allocates is recorded here at once, so the finally
            // frees it even if a later step throws.
            var absolutePidls = new List<IntPtr>();
            IntPtr folderPtr = IntPtr.Zero;
            IntPtr menuPtr = IntPtr.Zero;
            IntPtr menu = IntPtr.Zero;
            try
            {
                var childPidls = new IntPtr[files.Length];
                for (int i = 0; i < files.Length; i++)
                {
                    // A failing HRESULT becomes an exception, for example when a path no longer
                    // exists.
                    Marshal.ThrowExceptionForHR(SHParseDisplayName(files[i].FullName, IntPtr.Zero, out IntPtr pidl, 0, out uint attributes));
                    absolutePidls.Add(pidl);
                    // Only the last parent folder is kept; every file of the group shares that
                    // folder, so it serves for all the child IDs.
                    if (folderPtr != IntPtr.Zero)
                        Marshal.Release(folderPtr);
                    // The child ID points into the absolute one, so only the absolute IDs are freed.
                    Marshal.ThrowExceptionForHR(SHBindToParent(pidl, IID_IShellFolder, out folderPtr, out childPidls[i]));
                }

                // The raw pointer is wrapped here, while folderPtr still holds the reference that
                // the finally releases.
                var folder = (IShellFolder)Marshal.GetObjectForIUnknown(folderPtr);
                // The IID is copied into a local because GetUIObjectOf takes it by ref, and a
                // static readonly field cannot be passed by ref here.
                Guid contextMenuId = IID_IContextMenu;
                // Passing all the child IDs at once gives one menu for the whole set, so a verb
                // acts on every file together.
                Marshal.ThrowExceptionForHR(folder.GetUIObjectOf(IntPtr.Zero, (uint)childPidls.Length, childPidls, ref contextMenuId, IntPtr.Zero, out menuPtr));
                var contextMenu = (IContextMenu)Marshal.GetObjectForIUnknown(menuPtr);

                menu = CreatePopupMenu();
                // The menu must be filled with command IDs (1 to 0x7FFF) before InvokeCommand;
                // success codes, which hold a count, do not throw.
                Marshal.ThrowExceptionForHR(contextMenu.QueryContextMenu(menu, 0, 1, 0x7FFF, CMF_NORMAL));

                // CMIC_MASK_UNICODE makes the shell read lpVerbW, and CMIC_MASK_PTINVOKE makes it
                // honour ptInvoke; the verb is set in both the ANSI and wide fields. hwnd stays
                // zero, so no owner window is given.
                var info = new CMINVOKECOMMANDINFOEX
                {
                    cbSize = Marshal.SizeOf(typeof(CMINVOKECOMMANDINFOEX)),
                    fMask = CMIC_MASK_UNICODE | CMIC_MASK_PTINVOKE,
                    lpVerb = verb,
                    lpVerbW = verb,
                    nShow = SW_SHOWNORMAL,
                    ptInvoke = new POINT { X = pos.X, Y = pos.Y }
                };
                Marshal.ThrowExceptionForHR(contextMenu.InvokeCommand(ref info));
            }
            finally
            {
                // Releases happen in reverse order of creation: the menu, the context menu, the
                // folder, then the ID lists.
                if (menu != IntPtr.Zero)
                    DestroyMenu(menu);
                if (menuPtr != IntPtr.Zero)
                    Marshal.Release(menuPtr);
                if (folderPtr != IntPtr.Zero)
                    Marshal.Release(folderPtr);
                foreach (IntPtr pidl in absolutePidls)
                    Marshal.FreeCoTaskMem(pidl);
            }
        }

        #endregion

        #region Native

        private const uint CMF_NORMAL = 0x0;
        private const uint CMIC_MASK_UNICODE = 0x4000;
        private const uint CMIC_MASK_PTINVOKE = 0x20000000;
        private const int SW_SHOWNORMAL = 1;

        /// <summary>
        /// These IIDs must equal the Guid attributes on the interfaces below.
        /// </summary>
        private static readonly Guid IID_IShellFolder = new Guid("000214E6-0000-0000-C000-000000000046");
        private static readonly Guid IID_IContextMenu = new Guid("000214E4-0000-0000-C000-000000000046");

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHParseDisplayName(string pszName, IntPtr pbc, out IntPtr ppidl, uint sfgaoIn, out uint psfgaoOut);

        [DllImport("shell32.dll")]
        private static extern int SHBindToParent(IntPtr pidl, [MarshalAs(UnmanagedType.LPStruct)] Guid riid, out IntPtr ppv, out IntPtr ppidlLast);

        [DllImport("user32.dll")]
        private static extern IntPtr CreatePopupMenu();

        [DllImport("user32.dll")]
        private static extern bool DestroyMenu(IntPtr hMenu);

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        /// <summary>
        /// The field order and string kinds must match the native CMINVOKECOMMANDINFOEX exactly,
        /// since cbSize tells the shell which layout it was given.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CMINVOKECOMMANDINFOEX
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            [MarshalAs(UnmanagedType.LPStr)] public string lpVerb;
            [MarshalAs(UnmanagedType.LPStr)] public string lpParameters;
            [MarshalAs(UnmanagedType.LPStr)] public string lpDirectory;
            public int nShow;
            public uint dwHotKey;
            public IntPtr hIcon;
            [MarshalAs(UnmanagedType.LPStr)] public string lpTitle;
            [MarshalAs(UnmanagedType.LPWStr)] public string lpVerbW;
            [MarshalAs(UnmanagedType.LPWStr)] public string lpParametersW;
            [MarshalAs(UnmanagedType.LPWStr)] public string lpDirectoryW;
            [MarshalAs(UnmanagedType.LPWStr)] public string lpTitleW;
            public POINT ptInvoke;
        }

        /// <summary>
        /// The shell folder interface; methods before GetUIObjectOf keep the vtable order.
        /// </summary>
        [ComImport, Guid("000214E6-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IShellFolder
        {
            [PreserveSig] int ParseDisplayName(IntPtr hwnd, IntPtr pbc, [MarshalAs(UnmanagedType.LPWStr)] string pszDisplayName, IntPtr pchEaten, out IntPtr ppidl, IntPtr pdwAttributes);
            [PreserveSig] int EnumObjects(IntPtr hwnd, uint grfFlags, out IntPtr ppenumIDList);
            [PreserveSig] int BindToObject(IntPtr pidl, IntPtr pbc, ref Guid riid, out IntPtr ppv);
            [PreserveSig] int BindToStorage(IntPtr pidl, IntPtr pbc, ref Guid riid, out IntPtr ppv);
            [PreserveSig] int CompareIDs(IntPtr lParam, IntPtr pidl1, IntPtr pidl2);
            [PreserveSig] int CreateViewObject(IntPtr hwndOwner, ref Guid riid, out IntPtr ppv);
            [PreserveSig] int GetAttributesOf(uint cidl, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, ref uint rgfInOut);
            /// <summary>
            /// Declared eighth so that its slot matches the native vtable; the methods above it are
            /// only placeholders for that order.
            /// </summary>
            [PreserveSig] int GetUIObjectOf(IntPtr hwndOwner, uint cidl, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, ref Guid riid, IntPtr rgfReserved, out IntPtr ppv);
        }

        /// <summary>
        /// Only the first two IContextMenu methods are declared; that is enough because COM calls
        /// go by vtable slot, and later slots are never used.
        /// </summary>
        [ComImport, Guid("000214E4-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IContextMenu
        {
            /// <summary>
            /// PreserveSig returns the raw HRESULT, which the caller checks with
            /// ThrowExceptionForHR.
            /// </summary>
            [PreserveSig] int QueryContextMenu(IntPtr hmenu, uint indexMenu, uint idCmdFirst, uint idCmdLast, uint uFlags);
            [PreserveSig] int InvokeCommand(ref CMINVOKECOMMANDINFOEX pici);
        }

        #endregion
    }
}
