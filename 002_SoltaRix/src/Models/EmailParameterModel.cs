using SoltaRix.Models.Navigation;

namespace SoltaRix.Models
{
    /// <summary>
    /// The options of the mail navigation: the navigation options and the recipient.
    /// </summary>
    public class EmailParameterModel : NavigationParameterModel
    {
        private EmailOptionModel email;

        public EmailOptionModel Email
        {
            get { return email; }
            set
            {
                email = value;
                RaisePropertyChanged("Email");
            }
        }
    }
}
