using LanleVel.MVVM.Framework;
using System;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The progress window: what is done, up to four progress rows (one a recognition thread)
    /// and the cancel button. ProcessWindowFactory sets it up for each window it makes.
    /// </summary>
    public class ProcessWindowViewModel : BaseViewModel
    {
        #region Fields

        private Visibility cancelVisibility = Visibility.Collapsed;
        private bool cancelIsEnabled = true;
        private Visibility progressVisibility = Visibility.Visible;
        private bool isShowProPos;
        private string contentText;
        private string pageContent;
        private double progressValue;
        private Visibility secondVisible = Visibility.Collapsed;
        private string secondPageContent;
        private double secondProgressValue;
        private Visibility threeVisible = Visibility.Collapsed;
        private string threePageContent;
        private double threeProgressValue;
        private Visibility fourVisible = Visibility.Collapsed;
        private string fourPageContent;
        private double fourProgressValue;
        private string cancelText;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The cancel button.
        /// </summary>
        public Visibility CancelVisibility
        {
            get { return cancelVisibility; }
            set
            {
                cancelVisibility = value;
                RaisePropertyChanged("CancelVisibility");
            }
        }

        /// <summary>
        /// Whether the cancel button can be pressed.
        /// </summary>
        public bool CancelIsEnabled
        {
            get { return cancelIsEnabled; }
            set
            {
                cancelIsEnabled = value;
                RaisePropertyChanged("CancelIsEnabled");
            }
        }

        /// <summary>
        /// The progress rows.
        /// </summary>
        public Visibility ProgressVisibility
        {
            get { return progressVisibility; }
            set
            {
                progressVisibility = value;
                RaisePropertyChanged("ProgressVisibility");
            }
        }

        /// <summary>
        /// Whether the bar runs without a known end.
        /// </summary>
        public bool IsShowProPos
        {
            get { return isShowProPos; }
            set
            {
                isShowProPos = value;
                RaisePropertyChanged("IsShowProPos");
            }
        }

        /// <summary>
        /// What is being done.
        /// </summary>
        public string ContentText
        {
            get { return contentText; }
            set
            {
                contentText = value;
                RaisePropertyChanged("ContentText");
            }
        }

        /// <summary>
        /// Page text of the first row, such as "2 / 5".
        /// </summary>
        public string PageContent
        {
            get { return pageContent; }
            set
            {
                pageContent = value;
                RaisePropertyChanged("PageContent");
            }
        }

        /// <summary>
        /// Progress of the first row.
        /// </summary>
        public double ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                RaisePropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// The second row.
        /// </summary>
        public Visibility SecondVisible
        {
            get { return secondVisible; }
            set
            {
                secondVisible = value;
                RaisePropertyChanged("SecondVisible");
            }
        }

        /// <summary>
        /// Page text of the second row.
        /// </summary>
        public string SecondPageContent
        {
            get { return secondPageContent; }
            set
            {
                secondPageContent = value;
                RaisePropertyChanged("SecondPageContent");
            }
        }

        /// <summary>
        /// Progress of the second row.
        /// </summary>
        public double SecondProgressValue
        {
            get { return secondProgressValue; }
            set
            {
                secondProgressValue = value;
                RaisePropertyChanged("SecondProgressValue");
            }
        }

        /// <summary>
        /// The third row.
        /// </summary>
        public Visibility ThreeVisible
        {
            get { return threeVisible; }
            set
            {
                threeVisible = value;
                RaisePropertyChanged("ThreeVisible");
            }
        }

        /// <summary>
        /// Page text of the third row.
        /// </summary>
        public string ThreePageContent
        {
            get { return threePageContent; }
            set
            {
                threePageContent = value;
                RaisePropertyChanged("ThreePageContent");
            }
        }

        /// <summary>
        /// Progress of the third row.
        /// </summary>
        public double ThreeProgressValue
        {
            get { return threeProgressValue; }
            set
            {
                threeProgressValue = value;
                RaisePropertyChanged("ThreeProgressValue");
            }
        }

        /// <summary>
        /// The fourth row.
        /// </summary>
        public Visibility FourVisible
        {
            get { return fourVisible; }
            set
            {
                fourVisible = value;
                RaisePropertyChanged("FourVisible");
            }
        }

        /// <summary>
        /// Page text of the fourth row.
        /// </summary>
        public string FourPageContent
        {
            get { return fourPageContent; }
            set
            {
                fourPageContent = value;
                RaisePropertyChanged("FourPageContent");
            }
        }

        /// <summary>
        /// Progress of the fourth row.
        /// </summary>
        public double FourProgressValue
        {
            get { return fourProgressValue; }
            set
            {
                fourProgressValue = value;
                RaisePropertyChanged("FourProgressValue");
            }
        }

        /// <summary>
        /// Text of the cancel button.
        /// </summary>
        public string CancelText
        {
            get { return cancelText; }
            set
            {
                cancelText = value;
                RaisePropertyChanged("CancelText");
            }
        }

        /// <summary>
        /// What the cancel button stops; null when there is nothing to stop.
        /// </summary>
        public Action Cancel { get; set; }

        public ICommand CancelCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            CancelCommand = new DelegateCommand<EventCommandParameter>(CancelClick, p => CancelIsEnabled);
        }

        protected override void RegisterLanguageHandle()
        {
            CancelText = LanguageHelper.CurrentPackage["Key_Cancel"];
        }

        /// <summary>
        /// Stops the work once; the button is disabled until the next window.
        /// </summary>
        private void CancelClick(EventCommandParameter parameter)
        {
            CancelIsEnabled = false;
            Cancel?.Invoke();
        }

        #endregion Methods
    }
}
