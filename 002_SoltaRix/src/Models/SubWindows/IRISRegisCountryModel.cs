namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// A country of the OCR registration form.
    /// </summary>
    public class IRISRegisCountryModel
    {
        public string Code { get; set; }

        public string CountryName { get; set; }
    }
}
