/*
 * Hosts a grid of WinForms panels inside WPF, one per preview cell, and hands each panel's native
 * handle to the SDL2 service under a device key. Requests arrive as events from the event
 * aggregator. Layout events rebuild PreviewGrid for a split type, and per-cell events find a cell
 * by window key and rebind, fill, empty or freeze its panel. Resize events push new pixel sizes,
 * and frame events pass raw buffers straight to the service. Each cell's WindowsFormsHost.Tag
 * carries the device key its panel is registered under, which later removal, rebinding and
 * resizing read back. Cells are either direct children of PreviewGrid or children of one nested
 * UniformGrid, and each cell walk here handles exactly those two levels.
 */
using LanleVel.MVVM.Framework;
using PreViewControl.EventHandlers;
using PreViewControl.SDL2_CS;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media;

namespace PreViewControl
{
    /// <summary>
    /// SDL2Grid.xaml 的交互逻辑
    /// </summary>
    public partial class SDL2Grid : Grid
    {
        public SDL2Grid()
        {
            InitializeComponent();
            // These subscriptions are made per instance, removed on Unloaded and restored on
            // Loaded.
            SubscribeEvents();
            // Unsubscribing first keeps one handler per event: the constructor has already
            // subscribed, so each Loaded, the first included, would otherwise add a duplicate;
            // removing a handler that is not attached does nothing.
            Loaded += (s, e) => { UnsubscribeEvents(); SubscribeEvents(); };
            // Dropping the handlers on unload stops the static aggregator from keeping a reference
            // to this grid and from driving cells that are no longer shown.
            Unloaded += (s, e) => UnsubscribeEvents();
        }

        /// <summary>
        /// Must stay in step with UnsubscribeEvents, since a handler added here but not removed
        /// there would survive unload.
        /// </summary>
        private void SubscribeEvents()
        {
            EventAggregator<UpdateFrameEventArg>.Instance.Event += UpdateFrameEvent;
            EventAggregator<AddFrameEventArg>.Instance.Event += AddFrameEvent;
            EventAggregator<RemoveFrameEventArg>.Instance.Event += RemoveFrameEvent;
            EventAggregator<SetEmptyViewToVideoEventArg>.Instance.Event += SetEmptyViewToVideoEvent;
            EventAggregator<UpdateFrameToDevEventArg>.Instance.Event += UpdateFrameToDevEvent;
            EventAggregator<FreeZeenFrameEventArg>.Instance.Event += FreeZeenFrameEvent;
            EventAggregator<WindowResizeEventArg>.Instance.Event += WindowResizeEvent;
        }

        private void UnsubscribeEvents()
        {
            EventAggregator<UpdateFrameEventArg>.Instance.Event -= UpdateFrameEvent;
            EventAggregator<AddFrameEventArg>.Instance.Event -= AddFrameEvent;
            EventAggregator<RemoveFrameEventArg>.Instance.Event -= RemoveFrameEvent;
            EventAggregator<SetEmptyViewToVideoEventArg>.Instance.Event -= SetEmptyViewToVideoEvent;
            EventAggregator<UpdateFrameToDevEventArg>.Instance.Event -= UpdateFrameToDevEvent;
            EventAggregator<FreeZeenFrameEventArg>.Instance.Event -= FreeZeenFrameEvent;
            EventAggregator<WindowResizeEventArg>.Instance.Event -= WindowResizeEvent;
        }

        private void SetOrignalEvent(object sender, SetOrignalEventArg e)
        {
            if (e.WinKey >= 0 && e.DevKey >= 0)
            {
                for (int i = 0; i < PreviewGrid.Children.Count; i++)
                {
                    if (PreviewGrid.Children[i] is UniformGrid)
                    {
                        UniformGrid uniformGrid = PreviewGrid.Children[i] as UniformGrid;
                        for (int j = 0; j < uniformGrid.Children.Count; j++)
                        {
                            if (e.WinKey == i * (j + 1))
                            {
                                SetOrignal(uniformGrid, j, e.DevKey, e.IsOrignal);
                            }
                        }
                    }
                    else
                    {
                        if (e.WinKey == i)
                        {
                            SetOrignal(PreviewGrid, i, e.DevKey, e.IsOrignal);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes each panel's pixel size from its Border's current layout size and tells the
        /// SDL2 service, keyed by the device key stored in the host's Tag. Border sizes are in
        /// device-independent units, so they are multiplied by DPIScale: a 400 x 300 border at
        /// scale 1.5 becomes 600 x 450 pixels, with fractions truncated by the int casts.
        /// </summary>
        private void WindowResizeEvent(object sender, WindowResizeEventArg e)
        {
            for (int i = 0; i < PreviewGrid.Children.Count; i++)
            {
                if (PreviewGrid.Children[i] is UniformGrid)
                {
                    UniformGrid uniformGrid = PreviewGrid.Children[i] as UniformGrid;
                    for (int j = 0; j < uniformGrid.Children.Count; j++)
                    {
                        Border border = uniformGrid.Children[j] as Border;
                        if (border == null)
                        {
                            // A child that is not a Border ends the whole pass, so the cells after
                            // it keep their old size.
                            return;
                        }
                        WindowsFormsHost windowsFormsHost = border.Child as WindowsFormsHost;
                        // Empty cells hold a host with no Panel and are skipped.
                        if (windowsFormsHost.Child is System.Windows.Forms.Panel panel)
                        {
                            int key = Convert.ToInt32(windowsFormsHost.Tag);
                            double width = border.ActualWidth;
                            double height = border.ActualHeight;
                            // The host is pinned to the border's size so the WinForms panel fills
                            // the cell before SDL is given the matching pixel size.
                            windowsFormsHost.Width = width;
                            windowsFormsHost.Height = height;
                            SDL2Svc.Instance.ReSize(key, panel.Handle, (int)(width * SDLRenderSvc.DPIScale), (int)(height * SDLRenderSvc.DPIScale));
                        }
                    }
                }
                else
                {
                    Border border = PreviewGrid.Children[i] as Border;
                    if (border == null)
                    {
                        return;
                    }
                    WindowsFormsHost windowsFormsHost = border.Child as WindowsFormsHost;
                    if (windowsFormsHost.Child is System.Windows.Forms.Panel panel)
                    {
                        int key = Convert.ToInt32(windowsFormsHost.Tag);
                        double width = border.ActualWidth;
                        double height = border.ActualHeight;
                        windowsFormsHost.Width = width;
                        windowsFormsHost.Height = height;
                        SDL2Svc.Instance.ReSize(key, panel.Handle, (int)(width * SDLRenderSvc.DPIScale), (int)(height * SDLRenderSvc.DPIScale));
                    }
                }
            }
        }
        /// <summary>
        /// Finds the cell addressed by WinKey and passes the freeze flag for DevKey to the SDL2
        /// service; negative keys are ignored. A direct child of PreviewGrid at index i matches
        /// when WinKey equals i, and a cell at index j inside a nested UniformGrid at index i
        /// matches when WinKey equals i * (j + 1). With children [Border, UniformGrid of three],
        /// WinKey 0 picks the Border and WinKeys 1, 2 and 3 pick the nested cells in order.
        /// </summary>
        private void FreeZeenFrameEvent(object sender, FreeZeenFrameEventArg e)
        {
            if (e.WinKey >= 0 && e.DevKey >= 0)
            {
                for (int i = 0; i < PreviewGrid.Children.Count; i++)
                {
                    if (PreviewGrid.Children[i] is UniformGrid)
                    {
                        UniformGrid uniformGrid = PreviewGrid.Children[i] as UniformGrid;
                        for (int j = 0; j < uniformGrid.Children.Count; j++)
                        {
                            if (e.WinKey == i * (j + 1))
                            {
                                FreeZeenVideo(uniformGrid, j, e.DevKey, e.IsFreeZeen);
                            }
                        }
                    }
                    else
                    {
                        if (e.WinKey == i)
                        {
                            FreeZeenVideo(PreviewGrid, i, e.DevKey, e.IsFreeZeen);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebinds the matched cell's panel to DevKey, using the same WinKey matching as
        /// FreeZeenFrameEvent.
        /// </summary>
        private void UpdateFrameToDevEvent(object sender, UpdateFrameToDevEventArg e)
        {
            if (e.WinKey >= 0 && e.DevKey >= 0)
            {
                for (int i = 0; i < PreviewGrid.Children.Count; i++)
                {
                    if (PreviewGrid.Children[i] is UniformGrid)
                    {
                        UniformGrid uniformGrid = PreviewGrid.Children[i] as UniformGrid;
                        for (int j = 0; j < uniformGrid.Children.Count; j++)
                        {
                            if (e.WinKey == i * (j + 1))
                            {
                                UpdateFormToVideo(uniformGrid, j, e.DevKey);
                            }
                        }
                    }
                    else
                    {
                        if (e.WinKey == i)
                        {
                            UpdateFormToVideo(PreviewGrid, i, e.DevKey);
                        }
                    }
                }
            }
        }
        private void SetOrignal(UniformGrid uniformGrid, int index, int key, bool isOrignal)
        {
            Border border = uniformGrid.Children[index] as Border;
            if (border == null)
            {
                return;
            }
            WindowsFormsHost windowsFormsHost = border.Child as WindowsFormsHost;
            if (windowsFormsHost.Child is System.Windows.Forms.Panel panel)
            {
            }
        }
        /// <summary>
        /// Uses the device key from the event, not the one in Tag, together with the cell's panel
        /// handle.
        /// </summary>
        private void FreeZeenVideo(UniformGrid uniformGrid, int index, int key, bool isFreeZeen)
        {
            Border border = uniformGrid.Children[index] as Border;
            if (border == null)
            {
                return;
            }
            WindowsFormsHost windowsFormsHost = border.Child as WindowsFormsHost;
            if (windowsFormsHost.Child is System.Windows.Forms.Panel panel)
            {
                SDL2Svc.Instance.FreeZeen(key, panel.Handle, isFreeZeen);
            }
        }
        /// <summary>
        /// Moves an existing panel from one device to another. The old key read from Tag is
        /// unregistered, Tag is updated, then the same handle is registered under the new key.
        /// Updating Tag keeps later removal and resize calls pointing at the new device. A cell
        /// without a Panel is left untouched, because SetFormToVideo is what fills empty cells.
        /// </summary>
        private void UpdateFormToVideo(UniformGrid uniformGrid, int index, int key)
        {
            Border border = uniformGrid.Children[index] as Border;
            if (border == null)
            {
                return;
            }
            WindowsFormsHost windowsFormsHost = border.Child as WindowsFormsHost;
            if (windowsFormsHost.Child is System.Windows.Forms.Panel panel)
            {
                int lastKey = Convert.ToInt32(windowsFormsHost.Tag);
                if (lastKey >= 0)
                {
                    SDL2Svc.Instance.RemoveOneHandle(lastKey, panel.Handle);
                }
                windowsFormsHost.Tag = key;
                SDL2Svc.Instance.AddNewHandle(key, panel.Handle);
            }
        }
        /// <summary>
        /// Fills the cell matched by WinKey, as in FreeZeenFrameEvent, with a new panel bound to
        /// DevKey.
        /// </summary>
        private void SetEmptyViewToVideoEvent(object sender, SetEmptyViewToVideoEventArg e)
        {
            if (e.WinKey >= 0 && e.DevKey >= 0)
            {
                for (int i = 0; i < PreviewGrid.Children.Count; i++)
                {
                    if (PreviewGrid.Children[i] is UniformGrid)
                    {
                        UniformGrid uniformGrid = PreviewGrid.Children[i] as UniformGrid;
                        for (int j = 0; j < uniformGrid.Children.Count; j++)
                        {
                            if (e.WinKey == i * (j + 1))
                            {
                                SetFormToVideo(uniformGrid, j, e.DevKey);
                            }
                        }
                    }
                    else
                    {
                        if (i == e.WinKey)
                        {
                            SetFormToVideo(PreviewGrid, i, e.DevKey);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only an empty host gets a panel. A cell that already has one returns at once, so a
        /// second call for the same cell registers nothing more, and rebinding is left to
        /// UpdateFormToVideo.
        /// </summary>
        private void SetFormToVideo(UniformGrid uniformGrid, int index, int key)
        {
            Border border = uniformGrid.Children[index] as Border;

            if (border == null)
            {
                return;
            }
            WindowsFormsHost windowsFormsHost = border.Child as WindowsFormsHost;
            if (windowsFormsHost.Child is System.Windows.Forms.Panel panel)
            {
                return;
            }
            windowsFormsHost.Tag = key;
            // The host is hidden while the new panel is attached and layout is forced, then shown
            // again, the same sequence SetOneVideoPreview uses.
            windowsFormsHost.Visibility = Visibility.Hidden;
            System.Windows.Forms.Panel newPanel = new System.Windows.Forms.Panel();
            newPanel.BackColor = System.Drawing.Color.Black;
            newPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            windowsFormsHost.Child = newPanel;
            this.UpdateLayout();
            windowsFormsHost.Visibility = Visibility.Visible;
            // Reading Handle creates the panel's native window if it does not exist yet; that
            // handle is what the SDL2 service receives for this key.
            SDL2Svc.Instance.AddNewHandle(key, newPanel.Handle);
        }


        /// <summary>
        /// Empties the matched cell: its panel's handle is unregistered and the panel is detached,
        /// leaving an empty host that SetEmptyViewToVideoEvent can refill. DevKey only gates the
        /// call; the key actually removed is the one stored in Tag.
        /// </summary>
        private void RemoveFrameEvent(object sender, RemoveFrameEventArg e)
        {
            if (e.DevKey >= 0 && e.WinKey >= 0)
            {
                for (int i = 0; i < PreviewGrid.Children.Count; i++)
                {
                    if (PreviewGrid.Children[i] is UniformGrid)
                    {
                        UniformGrid uniformGrid = PreviewGrid.Children[i] as UniformGrid;
                        for (int j = 0; j < uniformGrid.Children.Count; j++)
                        {
                            if (e.WinKey == i * (j + 1))
                            {
                                RemoveFormHandle(uniformGrid, j, true);
                            }
                        }
                    }
                    else
                    {
                        if (e.WinKey == i)
                        {
                            RemoveFormHandle(PreviewGrid, i, true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unregisters the panel under its stored key; with isCloseForm true it also detaches the
        /// panel, turning the cell into an empty host. ClearWinHandlePreview passes false because
        /// the whole tree is discarded right after.
        /// </summary>
        private void RemoveFormHandle(UniformGrid uniformGrid, int index, bool isCloseForm = false)
        {
            Border border = uniformGrid.Children[index] as Border;
            if (border == null)
            {
                return;
            }
            WindowsFormsHost windowsFormsHost = border.Child as WindowsFormsHost;
            if (windowsFormsHost.Child is System.Windows.Forms.Panel panel)
            {
                // Convert.ToInt32 turns a null Tag into 0, but only hosts holding a Panel reach
                // here, and in this class Tag is set whenever such a panel is created.
                var key = Convert.ToInt32(windowsFormsHost.Tag);
                if (key >= 0)
                {
                    SDL2Svc.Instance.RemoveOneHandle(key, panel.Handle);
                }
                if (isCloseForm)
                {
                    windowsFormsHost.Child = null;
                }
            }
        }

        private void AddFrameEvent(object sender, AddFrameEventArg e)
        {
            AddNewHandle(e.DevWindows, e.SplitType);
        }

        /// <summary>
        /// Frame data never touches the visual tree; the buffer and its dimensions go straight to
        /// the SDL2 service by device key.
        /// </summary>
        private void UpdateFrameEvent(object sender, UpdateFrameEventArg e)
        {
            PreivewImage(e.DeviceKey, e.Data, e.Width, e.Height, e.Size);
        }

        /// <summary>
        /// Maps each split type to a grid shape and a cell size derived from PreviewGrid's current
        /// ActualWidth and ActualHeight. For an 800 x 600 grid, SameFourSplit gives 2 x 2 cells of
        /// 400 x 300, and SameThreeSplit gives 1 x 3 cells of 266 x 600, with the division
        /// truncated by the int cast. The two uneven layouts compute their own sizes. A null or
        /// empty map, or a split type not listed, leaves the layout unchanged.
        /// </summary>
        private void AddNewHandle(Dictionary<int, int> DevWindows, ScreenSplitType splitType)
        {
            if (DevWindows == null || DevWindows.Count <= 0)
            {
                return;
            }

            switch (splitType)
            {
                case ScreenSplitType.Normal:
                    CreateVideoPreview(1, 1, DevWindows, (int)PreviewGrid.ActualWidth, (int)PreviewGrid.ActualHeight);
                    break;
                case ScreenSplitType.TopBottomSplit:
                    CreateVideoPreview(2, 1, DevWindows, (int)PreviewGrid.ActualWidth, (int)(PreviewGrid.ActualHeight / 2));
                    break;
                case ScreenSplitType.UnSameThreeSplit:
                    CreateUnSameThreePreview(DevWindows);
                    break;
                case ScreenSplitType.LeftRightSplit:
                    CreateVideoPreview(1, 2, DevWindows, (int)(PreviewGrid.ActualWidth / 2), (int)PreviewGrid.ActualHeight);
                    break;
                case ScreenSplitType.SameThreeSplit:
                    CreateVideoPreview(1, 3, DevWindows, (int)(PreviewGrid.ActualWidth / 3), (int)PreviewGrid.ActualHeight);
                    break;
                case ScreenSplitType.SameFourSplit:
                    CreateVideoPreview(2, 2, DevWindows, (int)(PreviewGrid.ActualWidth / 2), (int)(PreviewGrid.ActualHeight / 2));
                    break;
                case ScreenSplitType.UnSameFourSplit:
                    CreateUnSameFourPreview(DevWindows);
                    break;
            }
        }

        /// <summary>
        /// Builds a large top cell over a bottom row of three, so PreviewGrid gets 2 rows and 1
        /// column with children [cell 0, nested 1 x 3 grid]. The map must hold exactly four entries
        /// and is read by keys 0 to 3, whose values are device keys. A negative value yields an
        /// empty host with no panel. Under the cell handlers' WinKey matching, window keys 0 to 3
        /// then address these cells in the same order.
        /// </summary>
        private void CreateUnSameFourPreview(Dictionary<int, int> keys)
        {
            if (keys.Count != 4)
            {
                return;
            }
            // Existing panels are unregistered from the SDL2 service before the children are
            // cleared, since after clearing their handles and stored keys can no longer be
            // reached.
            ClearWinHandlePreview();
            PreviewGrid.Children.Clear();

            PreviewGrid.Rows = 2;
            PreviewGrid.Columns = 1;
            //大块
            if (keys[0] >= 0)
            {
                SetOneVideoPreview(PreviewGrid, (int)PreviewGrid.ActualWidth, (int)PreviewGrid.ActualHeight / 2, keys[0]);
            }
            else
            {
                PreviewGrid.Children.Add(new Border
                {
                    Child = new WindowsFormsHost
                    {
                        Width = (int)PreviewGrid.ActualWidth,
                        Height = (int)PreviewGrid.ActualHeight / 2
                    }
                });
            }
            //等分
            UniformGrid uniformGrid = new UniformGrid();
            uniformGrid.Rows = 1;
            uniformGrid.Columns = 3;
            PreviewGrid.Children.Add(uniformGrid);

            for (int i = 1; i <= 3; i++)
            {
                if (keys[i] >= 0)
                {
                    SetOneVideoPreview(uniformGrid, (int)PreviewGrid.ActualWidth / 3, (int)PreviewGrid.ActualHeight / 2, keys[i]);
                }
                else
                {
                    uniformGrid.Children.Add(new Border
                    {
                        Child = new WindowsFormsHost
                        {
                            Width = (int)PreviewGrid.ActualWidth / 3,
                            Height = (int)PreviewGrid.ActualHeight / 2
                        }
                    }); ;
                }
            }
        }
        /// <summary>
        /// Builds a tall left cell beside a right column of two, so PreviewGrid gets 1 row and 2
        /// columns with children [cell 0, nested 2 x 1 grid]. Window keys 0, 1 and 2 then address
        /// the left, upper right and lower right cells. The map must hold exactly three entries,
        /// read by keys 0 to 2, and a negative value gives an empty host.
        /// </summary>
        private void CreateUnSameThreePreview(Dictionary<int, int> keys)
        {
            if (keys.Count != 3)
            {
                return;
            }
            ClearWinHandlePreview();
            PreviewGrid.Children.Clear();

            PreviewGrid.Rows = 1;
            PreviewGrid.Columns = 2;
            //第一块
            if (keys[0] >= 0)
            {
                SetOneVideoPreview(PreviewGrid, (int)PreviewGrid.ActualWidth / 2, (int)PreviewGrid.ActualHeight, keys[0]);
            }
            else
            {
                PreviewGrid.Children.Add(new Border
                {
                    Child = new WindowsFormsHost
                    {
                        Width = (int)PreviewGrid.ActualWidth / 2,
                        Height = (int)PreviewGrid.ActualHeight
                    }
                });
            }
            //等分
            UniformGrid uniformGrid = new UniformGrid();
            uniformGrid.Rows = 2;
            uniformGrid.Columns = 1;
            PreviewGrid.Children.Add(uniformGrid);

            for (int i = 1; i <= 2; i++)
            {
                if (keys[i] >= 0)
                {
                    SetOneVideoPreview(uniformGrid, (int)PreviewGrid.ActualWidth / 2, (int)PreviewGrid.ActualHeight / 2, keys[i]);
                }
                else
                {
                    uniformGrid.Children.Add(new Border
                    {
                        Child = new WindowsFormsHost
                        {
                            Width = (int)PreviewGrid.ActualWidth / 2,
                            Height = (int)PreviewGrid.ActualHeight / 2
                        }
                    });
                }
            }
        }
        /// <summary>
        /// Fills a rows x cols grid with one cell per map entry, in the dictionary's enumeration
        /// order, using only the values as device keys. A count that differs from rows * cols, such
        /// as three entries for a 2 x 2 split, leaves the current layout in place.
        /// </summary>
        private void CreateVideoPreview(int rows, int cols, Dictionary<int, int> keys, int width, int height)
        {
            if (rows * cols != keys.Count)
            {
                return;
            }
            // Same unregister-then-clear order as the uneven layouts.
            ClearWinHandlePreview();
            PreviewGrid.Children.Clear();
            PreviewGrid.Rows = rows;
            PreviewGrid.Columns = cols;
            foreach (var item in keys)
            {
                if (item.Value >= 0)
                {
                    SetOneVideoPreview(PreviewGrid, width, height, item.Value);
                }
                else
                {
                    PreviewGrid.Children.Add(new Border
                    {
                        Child = new WindowsFormsHost
                        {
                            Width = width,
                            Height = height
                        }
                    });
                }
            }
        }
        /// <summary>
        /// Unregisters each panel in both levels of the tree without detaching it, as callers clear
        /// the children right after.
        /// </summary>
        private void ClearWinHandlePreview()
        {
            for (int i = 0; i < PreviewGrid.Children.Count; i++)
            {
                if (PreviewGrid.Children[i] is UniformGrid)
                {
                    UniformGrid uniformGrid = PreviewGrid.Children[i] as UniformGrid;
                    for (int j = 0; j < uniformGrid.Children.Count; j++)
                    {
                        RemoveFormHandle(uniformGrid, j, false);
                    }
                }
                else
                {
                    RemoveFormHandle(PreviewGrid, i, false);
                }
            }
        }
        /// <summary>
        /// Creates one Border, WindowsFormsHost and black, fill-docked Panel cell. It stores the
        /// device key in the host's Tag for later lookups, adds the cell to the given grid and
        /// registers the panel's handle with the SDL2 service.
        /// </summary>
        private void SetOneVideoPreview(UniformGrid uniformGrid, int width, int height, int key)
        {
            Border border = new Border();
            WindowsFormsHost host = new WindowsFormsHost();
            host.Tag = key;
            host.Width = width;
            host.Height = height;
            System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel();
            panel.BackColor = System.Drawing.Color.Black;
            panel.Dock = System.Windows.Forms.DockStyle.Fill;
            host.Child = panel;
            border.Child = host;
            try
            {
                // The host is hidden while it is added and layout is run, then shown; any
                // exception in this block is swallowed, so the handle below is registered
                // regardless.
                host.Visibility = Visibility.Hidden;
                uniformGrid.Children.Add(border);
                this.UpdateLayout();
                host.Visibility = Visibility.Visible;
            }
            catch (Exception)
            {
            }

            // Registration happens after the cell is in the tree; Handle creates the native window
            // on first access if needed.
            SDL2Svc.Instance.AddNewHandle(key, panel.Handle);
        }
        private void PreivewImage(int devKey, nint buf, int width, int height, int size)
        {
            SDL2Svc.Instance.UpdateByDevKey(devKey, buf, width, height, size);
        }
    }
}
