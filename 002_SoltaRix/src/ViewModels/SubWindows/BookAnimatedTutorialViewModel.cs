/*
 * Supplies the book tutorial window with localized texts, an enable flag for the option not to
 * auto-open the video, and three window commands. The command handlers are static methods of
 * BookAnimatedTutorialViewModelService, so this class only stores values and raises change
 * notifications.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.SubWindows
{
    public class BookAnimatedTutorialViewModel : BaseViewModel
    {
        public BookAnimatedTutorialViewModel()
        {
        }

        public ICommand WinLoadedCommand { get; set; }
        public ICommand WinCloseCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        private string playVideoText;
        private string notAutoOpenVideo;
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged. The two
        /// properties below return early on an equal value instead.
        /// </summary>
        public string PlayVideoText
        {
            get { return playVideoText; }
            set
            {
                playVideoText = value;
                RaisePropertyChanged("PlayVideoText");
            }
        }
        /// <summary>
        /// Starts true, so the option stays enabled until something sets it to false.
        /// </summary>
        private bool notAutoOpenVideoIsEnabled = true;
        public bool NotAutoOpenVideoIsEnabled
        {
            get { return notAutoOpenVideoIsEnabled; }
            set
            {
                if (notAutoOpenVideoIsEnabled == value) return;
                notAutoOpenVideoIsEnabled = value;
                RaisePropertyChanged("NotAutoOpenVideoIsEnabled");
            }
        }

        public string NotAutoOpenVideo
        {
            get { return notAutoOpenVideo; }
            set
            {
                // Skipping equal values means reloading the same language text raises no
                // PropertyChanged for this property.
                if (notAutoOpenVideo == value) return;
                notAutoOpenVideo = value;
                RaisePropertyChanged("NotAutoOpenVideo");
            }
        }

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // Each handler takes an EventCommandParameter, and the loaded, closing and left-button
            // logic all runs in the service rather than here.
            this.WinLoadedCommand = new DelegateCommand<EventCommandParameter>(Services.SubWindows.BookAnimatedTutorialViewModelService.WinLoaded);
            this.WinCloseCommand = new DelegateCommand<EventCommandParameter>(Services.SubWindows.BookAnimatedTutorialViewModelService.WinClosing);
            this.MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(Services.SubWindows.BookAnimatedTutorialViewModelService.MouseLeftButtonDown);
        }

        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> languagePackage = LanguageHelper.CurrentPackage;
            // PLAYVIDEOTEXTKEY is optional; when it is missing, PlayVideoText keeps its previous
            // value, which is null on first load.
            if (languagePackage.ContainsKey("PLAYVIDEOTEXTKEY")) PlayVideoText = languagePackage["PLAYVIDEOTEXTKEY"];
            // Key_Book_VideoTeach is read with the plain Dictionary indexer, so a package without
            // it throws KeyNotFoundException.
            NotAutoOpenVideo = languagePackage["Key_Book_VideoTeach"];
        }
    }
}
