namespace SoltaRix.Models.SubWindows
{
    public class IRISRegisCountryModel
    {
    }
}
