namespace SoltaRix.Models.Navigation
{
    public class FontSizeModel
    {
    }
}
