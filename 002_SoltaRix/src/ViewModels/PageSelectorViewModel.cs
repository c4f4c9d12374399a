using LanleVel.MVVM.Framework;
using System;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The page numbers of the PageSelector control: the page shown and the number of pages.
    /// CallBackForPageInfo reports the page shown to the control (CurrentPageChanged).
    /// </summary>
    public class PageSelectorViewModel : ObservableObject
    {
        #region attribute

        /// <summary>
        /// Told the page number whenever a page is chosen.
        /// </summary>
        public Action<int> CurrentPageChanged { get; set; }

        private int curruntPage = 1;
        /// <summary>
        /// The page shown, from 1.
        /// </summary>
        public int CurruntPage
        {
            get { return curruntPage; }
            set
            {
                curruntPage = value;
                RaisePropertyChanged("CurruntPage");
            }
        }

        private int totalPage;
        /// <summary>
        /// The number of pages.
        /// </summary>
        public int TotalPage
        {
            get { return totalPage; }
            set
            {
                totalPage = value;
                RaisePropertyChanged("TotalPage");
            }
        }

        #endregion

        #region method

        /// <summary>
        /// Reports the page shown.
        /// </summary>
        public void CallBackForPageInfo()
        {
            CurrentPageChanged?.Invoke(CurruntPage);
        }

        #endregion
    }
}
