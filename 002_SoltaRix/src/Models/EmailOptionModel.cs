namespace SoltaRix.Models
{
    /// <summary>
    /// A mail recipient option.
    /// </summary>
    public class EmailOptionModel : BaseOptionModel
    {
        private string emailItem;

        /// <summary>
        /// The recipient address.
        /// </summary>
        public string EmailItem
        {
            get { return emailItem; }
            set
            {
                emailItem = value;
                RaisePropertyChanged("EmailItem");
            }
        }
    }
}
