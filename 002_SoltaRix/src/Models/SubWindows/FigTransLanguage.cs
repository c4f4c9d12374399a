namespace SoltaRix.Models.SubWindows
{
    public class FigTransLanguage
    {
    }
}
