// Stand-in for the maker's MVVM library (LanleVel.MVVM.Framework): the template every view model
// follows. The constructor sets the attributes, makes the commands and reads the texts of the
// current language; a language switch reads the texts again.
namespace LanleVel.MVVM.Framework
{
    public abstract class BaseViewModel : ObservableObject
    {
        private string title;

        protected BaseViewModel()
        {
            InitializedAttribute();
            InitializedCommand();
            if (LanguageHelper.CurrentModel != null)
                RegisterLanguageHandle();
            LanguageHelper.LanguageChanged += (s, e) => RegisterLanguageHandle();
        }

        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged("Title"); }
        }

        protected abstract void InitializedAttribute();

        protected abstract void InitializedCommand();

        protected abstract void RegisterLanguageHandle();
    }
}
