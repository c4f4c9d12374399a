using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SoltaRix.ViewModels;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Pages through a list: a previous and a next button around "page / pages". Its DataContext
    /// is a PageSelectorViewModel holding the page numbers; when the model reports a page
    /// (CallBackForPageInfo) the control raises GetCurrentPage with that page.
    /// </summary>
    public class PageSelector : UserControl
    {
        #region Events

        public static readonly RoutedEvent GetCurrentPageEvent = EventManager.RegisterRoutedEvent(
            "GetCurrentPage", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PageSelector));

        /// <summary>
        /// Raised with CurrentPageArgs when another page is chosen.
        /// </summary>
        public event RoutedEventHandler GetCurrentPage
        {
            add { AddHandler(GetCurrentPageEvent, value); }
            remove { RemoveHandler(GetCurrentPageEvent, value); }
        }

        #endregion

        private readonly PageSelectorViewModel model = new PageSelectorViewModel();

        public PageSelector()
        {
            model.CurrentPageChanged = page => RaiseEvent(new CurrentPageArgs(GetCurrentPageEvent, page));
            DataContext = model;

            Button previous = new Button { Content = "<", MinWidth = 28, Margin = new Thickness(0, 0, 6, 0) };
            previous.Click += (s, e) => MovePage(-1);
            Button next = new Button { Content = ">", MinWidth = 28, Margin = new Thickness(6, 0, 0, 0) };
            next.Click += (s, e) => MovePage(1);

            TextBlock current = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            current.SetBinding(TextBlock.TextProperty, new Binding("CurruntPage"));
            TextBlock total = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            total.SetBinding(TextBlock.TextProperty, new Binding("TotalPage"));

            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
            panel.Children.Add(previous);
            panel.Children.Add(current);
            panel.Children.Add(new TextBlock { Text = " / ", VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(total);
            panel.Children.Add(next);
            Content = panel;
        }

        /// <summary>
        /// Sets the pages for a list of total entries shown pageSize at a time, standing on
        /// currentPage (kept between 1 and the page count). Raises no event.
        /// </summary>
        public void Config(int pageSize, int total, int currentPage)
        {
            int pages = pageSize > 0 ? (int)Math.Ceiling((double)total / pageSize) : 0;
            model.TotalPage = pages;
            model.CurruntPage = Math.Max(1, Math.Min(currentPage, Math.Max(pages, 1)));
        }

        /// <summary>
        /// Moves one page back or on, staying between 1 and the page count, and reports it.
        /// </summary>
        private void MovePage(int step)
        {
            int page = model.CurruntPage + step;
            if (page < 1 || page > model.TotalPage)
                return;
            model.CurruntPage = page;
            model.CallBackForPageInfo();
        }
    }
}
